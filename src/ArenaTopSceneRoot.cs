/*
 * Sits at the root of the ArenaMap scene and wires it into the arena entrance view on Start. It
 * publishes itself through Inst, moves under ArenaView's 3D scene position and registers as
 * ArenaTop's BackgroundScene. It gives each partner slot a CreatePartnerModelAll that reports to
 * ArenaTop, plus a UISaveData. It then passes the slots, camera, collider and light to ArenaTop.
 */
using UnityEngine;

public class ArenaTopSceneRoot : MonoBehaviour {
	public static ArenaTopSceneRoot Inst;
	ArenaTop topView;
	[Tooltip("出戰角色列表，通常為三個")]
	public GameObject[] PartnerPosition;
	[Tooltip("角色上方標籤位置")]
	public GameObject[] PartnerUpPosition;
	[Tooltip("角色下方標籤位置")]
	public GameObject[] PartnerDownPosition;
	[Tooltip("進場用Collider")]
	public GameObject EnterCollider;
	[Tooltip("場景用鏡頭")]
	public Camera SceneCamera;
	[Tooltip("入場位置特效")]
	public GameObject EnterDoorLightPosition;

	void Start () {
		Inst = this;
		gameObject.transform.parent = ArenaView.Inst.Arena3DScenePosition.gameObject.transform;
		topView = ArenaView.Inst.ArenaStartPage;
		topView.BackgroundScene = gameObject;
		
		System.Action<GameObject> SetupPartnerPosition = delegate(GameObject position) {
			if (position != null) {
				position.SetActive(true);
				CreatePartnerModelAll partnerModel = position.GetComponent<CreatePartnerModelAll>();
				if (partnerModel == null) {
					partnerModel = position.AddComponent<CreatePartnerModelAll>();
				}
				partnerModel.onCreateFinished = topView.OnCreatePartnerFinished;
				UISaveData  saveData = position.GetComponent<UISaveData>();
				if (saveData == null) {
					saveData = position.AddComponent<UISaveData>();
				}
			}
		};
		foreach (var position in PartnerPosition) {
			SetupPartnerPosition(position);
		}
		topView.UpdateTeamMember(PartnerPosition);
		topView.SetupFinger(SceneCamera);
		topView.CreateFightEvent(EnterCollider);
		topView.SetupDoorLight(EnterDoorLightPosition, SceneCamera);
		// The wait runs on ArenaTop and starts after Inst is set, so SetupNameAndStarPosition can
		// read this object's anchors.
		topView.StartCoroutine(topView.WaitForSceneReady());
	}

	public void OnDestroy() {
		topView.StopCoroutine(topView.WaitForSceneReady());
		Inst = null;
	}
}
