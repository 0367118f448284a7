// Stands in for the Unity engine: UnityEngine.EventSystems. There is no pointer input here: no object is under the
// pointer and no object is selected.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject
		{
			get { return null; }
		}

		public bool IsPointerOverGameObject()
		{
			return false;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		public void SetSelectedGameObject(GameObject selected)
		{
		}
	}
}
