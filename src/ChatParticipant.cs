/*
 * Creates a HUD label under HUDRoot.go that follows this object and registers it with ChatManager;
 * if there is no HUD root, the component removes itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Chat Participant")]
public class ChatParticipant : MonoBehaviour
{
	public GameObject prefab;
	public Transform lookAt;
	HUDText mText;

	public HUDText hudText { get { return mText; } }

	void Start()
	{
		if (HUDRoot.go == null)
		{
			Destroy(this);
		}
		else
		{
			GameObject label = NGUITools.AddChild(HUDRoot.go, prefab);
			mText = label.GetComponentInChildren<HUDText>();
			label.AddComponent<UIFollowTarget>().target = transform;
			if (ChatManager.instance != null)
				ChatManager.instance.AddParticipant(this);
		}
	}
}
