/*
 * Builds and runs the co-op battle screen. Initialize takes a CoBattleInfo, fills the model and
 * ready list, then runs these steps in order: load the battle UI, configure networking, load the
 * stage, create the camera, spawn heroes and then monsters, and start the battle FSM. Each frame,
 * UpdateOutSide projects every other hero to screen space. A hero that lands off the left or
 * bottom edge gets its name label pinned to that edge on the line toward the player's own hero.
 * OnGUI draws debug controls for field of view and the two camera mode flags.
 */
using System.Collections;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.CoBattle.Controller;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.View;
using UnityEngine;

public class CoBattleView : View
{
	public static CoBattleView instance;
	public UILabel[] labelName;
	public AliveUIView aliveView;

	private float width, height;
	/// <summary>
	/// Field of view in degrees, kept between 18 and 24 by the slider.
	/// </summary>
	private float hSliderValue = 24.0f;
	
	public void Awake()
	{
		instance = this;
		// Reference UI resolution; ShowOutSide scales screen pixels onto it and subtracts half of it
		// to get centred NGUI local coordinates.
		width = 1136;
		height = 640;
	}

	void OnDestroy()
	{
		instance = null;
	}
	
	void OnGUI()
	{
		if (CameraManager.instance != null)
		{
			this.hSliderValue = GUI.HorizontalSlider(new Rect(650.0f, 20.0f, 100.0f, 50.0f), this.hSliderValue, 18.0f, 24.0f);
			
			CameraManager.instance.mainCamera.fieldOfView = hSliderValue;
			if(GUI.Button(new Rect(750, 20, 25, 25), "切"))
			{
				var camera = CameraManager.instance as CoBattleCameraManager;
				// The cast yields null if the active manager is not a CoBattleCameraManager, and
				// the next line would then throw.
				camera.look = !camera.look;
			}	
			
			if(GUI.Button(new Rect(750, 50, 25, 25), "鎖"))
			{
				var camera = CameraManager.instance as CoBattleCameraManager;
				camera.lookAttTarget = !camera.lookAttTarget;
			}
		}
		
	}

	public override IEnumerator Initialize(object param)
	{
		var commonBattleInfo = (CoBattleInfo) param;
		
		// Init CoBattle Model and View
		CoBattleModel.instance.InitReadyInfo(commonBattleInfo);
		GameReadyView.instance.Init(commonBattleInfo);
		
		// Later steps depend on earlier ones: the stage manager must exist before the camera is
		// parented to StageManager.instance, and the camera must exist before heroes are created.
		yield return StartCoroutine(InitBattleView(commonBattleInfo));
		InitSyncActionController(commonBattleInfo);
		yield return StartCoroutine(InitStageManager(commonBattleInfo));
		yield return StartCoroutine(CreateCameraRoutine());
		yield return StartCoroutine(CoBattleActorManager.Instance.CreateHero(commonBattleInfo.members));
		yield return StartCoroutine(CoBattleActorManager.Instance.CreateMonster());
		BattleController.instance.initFSM();
	}

	private IEnumerator InitBattleView(CoBattleInfo commonBattleInfo)
	{
		// init ui
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("BattleView",
			perfab =>
			{
				var gbBattleView = CreateUtils.CreateByPrefab(perfab, null, true);
				gbBattleView.transform.parent = transform;
				gbBattleView.transform.localScale = Vector3.one;

				BattleView.instance.SetClickedUIActived(false);

				var battle = gbBattleView.GetComponent<BattleController>();

				// Removes the BattleController that came with the prefab and adds a
				// CoBattleController to this object instead.
				DestroyImmediate(battle);

				gameObject.AddComponent<CoBattleController>();
				
				BattleModel.instance.missionData = commonBattleInfo.missionData;
				BattleModel.instance.battleType = CommonBattleType.Cobattle;
			}
		));
	}

	private void InitSyncActionController(CoBattleInfo commonBattleInfo)
	{
		// Without a network module the sync controller keeps its current network, but the room and
		// party fields below are still set.
		if (commonBattleInfo.networkModule != null)
		{
			SyncActionController.instance.SetNetwork(commonBattleInfo.networkModule);
		}

		CoBattleModel.instance.roomId = commonBattleInfo.partyToken;
		CoBattleModel.instance.partyIndex = commonBattleInfo.myIndex;
		CoBattleModel.instance.playerCount = commonBattleInfo.members.Count;
	}

	private IEnumerator InitStageManager(CoBattleInfo commonBattleInfo)
	{
		var stageGb = new GameObject("CoBattleStageManager");
		var stageManager = stageGb.AddComponent<CoBattleStageManager>();
		yield return StartCoroutine(stageManager.BattleLoading(commonBattleInfo.missionData.battle));
	}
	
	public void Update()
	{
		UpdateOutSide();
	}

	IEnumerator CreateCameraRoutine()
	{
		yield return StartCoroutine(TeldatiaModuleManager.assetModule
			.LoadAsset("CoBattleCameraManager", delegate (GameObject prefab)
			{
				// Parents the camera rig under the stage manager, so InitStageManager must have
				// finished first.
				var cameraManager = CreateUtils.CreateByPrefab(prefab, StageManager.instance.transform, prefab.transform.position, prefab.transform.eulerAngles, true);
				HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);

				var entrancePoint = SceneRoot.Inst.GetStartPoint();				
			}));
	}

	void UpdateOutSide()
	{
		if(CameraManager.instance != null)
		{
			Hero useHero = ActorManager.instance.GetUseHero();
			// Without a controlled hero there is no reference point, and no labels are updated.
			if(useHero == null) return;
			
			Vector3 v1= CameraManager.instance.mainCamera.WorldToScreenPoint(useHero.transform.position);


			Hero otherHero = null;
			for(int i = 0; i < ActorManager.instance.prepHeros.Length; i++)
			{
				otherHero = ActorManager.instance.prepHeros[i];
				// Slots that are empty or belong to the player's own hero are skipped; index i
				// also picks the label, so labelName needs at least as many entries as prepHeros.
				if(otherHero == null || otherHero == useHero) continue;
				ShowOutSide(v1, otherHero, i);
			}
		}
	}

	Vector2 outside;
	
	void ShowOutSide(Vector2 a1, Hero otherHero, int index)
	{
		Vector3 v = CameraManager.instance.mainCamera.WorldToScreenPoint(otherHero.transform.position);

		// Only heroes off the left or bottom edge get a label; a hero off the top or right edge is
		// treated as on screen and its label is hidden.
		if (v.x < 0 || v.y < 0)
		{
			// Chooses the edge that is further out. For example, v = (-50, 200) has x < y, so the
			// left edge from (0,0) to (0, Screen.height) is used; v = (300, -80) uses the bottom
			// edge.
			if(v.x < v.y)
			{
				outside = LineIntersect(a1, v, Vector2.zero, new Vector2(0, Screen.height));		
			}else
			{
				outside = LineIntersect(a1, v, Vector2.zero, new Vector2(Screen.width, 0));
			}
			// Maps screen pixels onto the 1136x640 reference size and centres it. For example, on
			// a 1920-pixel-wide screen an x of 0 becomes 0 * 1136 / 1920 - 568 = -568, the left
			// border.
			outside.x = outside.x * width / Screen.width - width / 2;
			outside.y = outside.y * height / Screen.height - height / 2;
			labelName[index].gameObject.SetActive(true);
			labelName[index].transform.localPosition = outside;
			labelName[index].text = otherHero.playerName;
		}else
		{
			if(labelName[index].gameObject.activeSelf)
			labelName[index].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Treats each argument pair as two points on a line, derives a steepness value k for each line
	/// from their difference, then solves the two point-slope equations for x and substitutes back
	/// to get y.
	/// </summary>
	Vector2 LineIntersect(Vector2 origin1, Vector2 direction1, Vector2 origin2, Vector2 direction2)
	{
		Vector2 intersection = Vector2.zero;

		Vector2 tmp = origin1 - direction1;
		float k1 = (tmp.y + 1) / (tmp.x + 1);

		tmp = origin2 - direction2;
		float k2 = (tmp.y + 1)  / (tmp.x + 1);

		intersection.x = (k1 * origin1.x - k2 * origin2.x + origin2.y - origin1.y) / (k1 - k2);
		intersection.y = k1 * (intersection.x - origin1.x) + origin1.y ;
		return intersection;
	}
}
