// Stands in for the Unity engine: UnityEngine.UI, the base of its drawn elements. Nothing is drawn here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public virtual Material material { get; set; }

		public virtual void SetAllDirty()
		{
		}
	}
}
