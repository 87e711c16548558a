// Stand-in for Unity's Renderer: draws nothing; keeps material and sorting.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// sorting layers by id, made as they are named
		static List<string> _layers = new List<string> { "Default" };

		public Material sharedMaterial;
		public int sortingOrder;
		public int sortingLayerID;

		Material _material;

		// the first read makes this renderer's own copy, as Unity does
		public Material material
		{
			get
			{
				if (_material == null)
					_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return _material;
			}
			set { _material = value; sharedMaterial = value; }
		}

		public string sortingLayerName
		{
			get { return _layers[sortingLayerID]; }
			set
			{
				if (!_layers.Contains(value))
					_layers.Add(value);
				sortingLayerID = _layers.IndexOf(value);
			}
		}
	}
}
