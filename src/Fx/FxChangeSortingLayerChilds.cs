using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Moves the renderers of the target and its children to another sorting layer.
    /// </summary>
    public class FxChangeSortingLayerChilds : Effect
    {
        private string _sortingLayerName;

        public FxChangeSortingLayerChilds(GameObject target, float time, string sortingLayerName) : base(target, time)
        {
            _sortingLayerName = sortingLayerName;
        }

        protected override void OnStart()
        {
            foreach (var r in target.GetComponentsInChildren<Renderer>(true))
            {
                r.sortingLayerName = _sortingLayerName;
            }
        }
    }
}
