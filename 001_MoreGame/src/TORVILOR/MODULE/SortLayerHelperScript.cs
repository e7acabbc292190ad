using UnityEngine;

namespace TORVILOR.MODULE
{
    /// <summary>
    /// Puts every renderer under this object (the particle effects) on a sorting layer and order,
    /// so they draw above or below the UI canvas.
    /// </summary>
    public class SortLayerHelperScript : MonoBehaviour
    {
        public string LayerName
        {
            set
            {
                foreach (var r in GetComponentsInChildren<Renderer>(true))
                {
                    r.sortingLayerName = value;
                }
            }
        }

        public int LayerValue
        {
            set
            {
                foreach (var r in GetComponentsInChildren<Renderer>(true))
                {
                    r.sortingOrder = value;
                }
            }
        }
    }
}
