// Stand-in for UnityEngine's Transform (Unity is not available here): a hierarchy of position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		// the angles last set, read back as set, as Unity does
		Vector3 _localEuler;
		Vector3 _localScale = new Vector3(1f, 1f, 1f);

		#region Hierarchy
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// <summary>
		/// Nothing rejects p being this transform or one of its descendants, which Unity refuses
		/// with an error.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;

			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null)
			{
				p.children.Add(this);
				gameObject.SetScene(p.root.gameObject.m_Scene);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.ActiveChanged(gameObject, was);
		}

		// a child by name, or a path of names such as "Panels/Close"; inactive children count too
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.children)
					if (child.name == part) { found = child; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		// a RectTransform that replaces this Transform takes its place in the hierarchy
		internal void TakePlaceOf(Transform old)
		{
			CopyLocal(old);
			_parent = old._parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children) child._parent = this;
			old.m_Destroyed = true;
		}

		internal virtual void CopyLocal(Transform src)
		{
			_localPosition = src._localPosition;
			_localRotation = src._localRotation;
			_localEuler = src._localEuler;
			_localScale = src._localScale;
		}
		#endregion

		#region Local
		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; _localEuler = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localEuler; }
			set { _localEuler = value; _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}
		#endregion

		#region World
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : Mul(_parent.rotation, _localRotation); }
			set { localRotation = _parent == null ? value : Mul(Inverse(_parent.rotation), value); }
		}

		/// <summary>
		/// Scales multiply axis by axis and rotation is ignored. Under a rotated parent with
		/// unequal axes, this can differ from Unity's value, which comes from the world matrix.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
				return new Vector3(s.x * _localScale.x, s.y * _localScale.y, s.z * _localScale.z);
			}
		}

		// parent's world position + parent's rotation * scale applied to the local point
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = _localPosition + _localRotation * new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Inverse(_localRotation) * (local - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		#endregion

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	}
}
