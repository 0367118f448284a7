/*
 * A singleton overlay that owns the tutorial mask, spotlight and narrator, plus inspector
 * thresholds that other screens compare against the shared progress of the data module's tutorial
 * service. Initialize loads the prefab under the view manager, Awake registers the instance and
 * shows the overlay parts, and Start hides them again once the first frame ends. The static On...
 * handlers only ever raise progress to a configured value when a matching event arrives.
 * SetSpotlight sets a UV target that Update eases the spotlight texture toward each frame, and
 * DisplayNarrator places the dialogue box beside the highlighted point.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Debug = TeldatiaDebug;

/// <summary>
/// 教學管理
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public GameObject mask;
	public UITexture spotlight;
	public TutorialNarrator narrator;
	/// <summary>
	/// Parallel to missionProgress: the mission id at index i maps to the progress at the same
	/// index, so missionProgress must be at least as long as this array.
	/// </summary>
	public long[] missions = new long[0];
	public int[] missionProgress = new int[0];
	/// <summary>
	/// Each id and progress pair below is read by its matching On...Completed handler, which raises
	/// progress to the paired value only for that id.
	/// </summary>
	public long achievementId;
	public int achievementProgress;
	public int changeEquipProgress;
	public long summonPartnerId;
	public int summonPartnerProgress;
	public long levelUpPartnerId;
	public int levelUpPartnerProgress;
	public int activityProgress;
	/// <summary>
	/// 用以關閉教學的開關。
	/// </summary>
	private bool isDisable;
	/// <summary>
	/// Last requested spotlight centre, kept static so Update can recompute target_uv when the
	/// spotlight widget is resized.
	/// </summary>
	public static float target_x;
	public static float target_y;
	private static Vector2 target_uv;
	/// <summary>
	/// Spotlight size at the last UV computation; a mismatch in Update triggers a recomputation.
	/// </summary>
	private static int texWidth;
	private static int texHeight;

	/// <summary>
	///  教學管理的單例
	/// </summary>
	/// <value>The inst.</value>
	public static TutorialManager Inst
	{
		get;
		protected set;
	}

	/// <summary>
	/// 教學顯示公告的方式改為進度來顯示跟隱藏，由此進度來決定不再顯示公告。
	/// </summary>
	public int dontShowBulletinProgress = 200;

	/// <summary>
	/// 停用戰鬥再一次的按鈕
	/// </summary>
	public int disableBattleReportViewAgainButton = 140;

	/// <summary>
	/// 伙伴第二階數開啟教學步驟後，進度值設為此值。
	/// </summary>
	public int starRankUpProgress = 116;

	/// <summary>
	/// 天使召喚一般不使用活動按鈕
	/// </summary>
	[Tooltip("天使召喚一般不使用活動按鈕")]
	public int dontShowActivityNormalKacha = 209;
	public int activityEndProgress;
	/// <summary>
	/// 指引玩家順利闖關進度值 & level
	/// </summary>
	public int beginnerMissionHomeProgress = 300;
	public int beginnerMissionHomeLv = 4;

	public int[] hes_progress = new int[]{401, 501, 601, 701};
	public long[] hes_partner = new long[]{2101000001, 2101000001, 2101000001, 2101000001};
	public long[] hes_equip = new long[]{1709000025, 1720001821, 1720001821, 1720001821};
	/// <summary>
	/// 小於此進度值時 裝被會被屏蔽
	/// </summary>
	[Tooltip("小於此進度值時 裝被會被屏蔽")]
	public int hide_equipment_progress = 600;
	/// <summary>
	/// 需屏蔽的裝備ID
	/// </summary>
	[Tooltip("需屏蔽的裝備ID")]
	public long hide_equipment_id = 1709000024;

	/// <summary>
	/// 裝備鑑定到寶石不顯示露娜
	/// </summary>
	[Tooltip("裝備鑑定到寶石不顯示露娜")]
	public int notShowEquipIdentifyLive2D = 649;

	/// <summary>
	/// 用以關閉教學的開關。
	/// </summary>
	public static bool IsDisable
	{
		// Reads through Inst, so the manager must exist before this property is used.
		get { return Inst.isDisable; }
		set { Inst.isDisable = value; }
	}

	/// <summary>
	/// 開啟強化系統的條件
	/// </summary>
	public TutorialOpenSystemCondition partnerStrengthenCondition = new TutorialOpenSystemCondition {
		progress = 150,
		level = 3,
	};

	/// <summary>
	/// 開啟天賦系統的條件
	/// </summary>
	public TutorialOpenSystemCondition talentTreeCondition = new TutorialOpenSystemCondition {
		progress = 300,
		level = 5,
	};

	/// <summary>
	/// 開啟羈絆系統的條件
	/// </summary>
	public TutorialOpenSystemCondition partnerBondingCondition = new TutorialOpenSystemCondition {
		progress = 200,
		level = 4,
	};
	public TutorialOpenSystemCondition homepageEquipSystemCondition = new TutorialOpenSystemCondition {
		progress = 200,
		level = 3,
	};

	/// <summary>
	/// 開啟鍛造系統的條件
	/// </summary>
	public TutorialOpenSystemCondition equipForgeCondition = new TutorialOpenSystemCondition {
		progress = 400,
		level = 6,
	};

	/// <summary>
	/// 開啟進化系統的條件
	/// </summary>
	public TutorialOpenSystemCondition equipEvolveCondition = new TutorialOpenSystemCondition {
		progress = 500,
		level = 7,
	};
	public TutorialOpenSystemCondition equipChangeCondition = new TutorialOpenSystemCondition {
		progress = 600,
		level = 8,
	};

	/// <summary>
	/// 開啟合成系統的條件
	/// </summary>
	public TutorialOpenSystemCondition equipCompositeCondition = new TutorialOpenSystemCondition {
		progress = 500,
		level = 7,
	};

	/// <summary>
	/// 開啟遺跡系統的條件
	/// </summary>
	public TutorialOpenSystemCondition treasureSystemCondition = new TutorialOpenSystemCondition {
		progress = 1000,
		level = 12,
	};

	/// <summary>
	/// 開啟切片合成（無導引）系統的條件
	/// </summary>
	public TutorialOpenSystemCondition sliceCompositeWithoutGuideWindowCondition = new TutorialOpenSystemCondition {
		progress = 1002,
		level = 12,
	};

	/// <summary>
	/// Equipment id and progress target read by OnDecomposeEquipment.
	/// </summary>
	public long decomposeEquipId = 1709000024L;
	public int decomposeEquipProgress = 620;

	/// <summary>
	/// 使用教學管理服務。
	/// </summary>
	/// <value>The tutorial service.</value>
	private static ITutorialService tutorialService
	{
		// Looked up on every access rather than cached, so it returns whatever service the data
		// module currently holds.
		get { return TeldatiaModuleManager.dataModule.tutorialService; }
	}

	/// <summary>
	/// 教學是否正在進行。
	/// </summary>
	/// <value><c>true</c> if this instance is tutorialing; otherwise, <c>false</c>.</value>
	public bool isTutorialing
	{
		get { return mask.activeSelf; }
	}

	public int missionClearBannerProgress = 200;

	/// <summary>
	/// Registers the singleton and switches the overlay parts on; the Start coroutine switches them
	/// off again after the first frame ends.
	/// </summary>
	private void Awake()
	{
		Inst = this;
		mask.SetActive(true);
		spotlight.gameObject.SetActive(true);
		if (narrator != null)
		{
			narrator.gameObject.SetActive(true);
		}
	}

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		SetAsDefault();
	}

	public void SetAsDefault()
	{
		mask.SetActive(false);
		spotlight.gameObject.SetActive(false);
		if (narrator != null)
		{
			narrator.gameObject.SetActive(false);
		}
	}

	public static IEnumerator Initialize()
	{
		// The older manager is destroyed and Inst is cleared first, so code running before the new
		// prefab's Awake sees no instance instead of the old one.
		if (Inst != null)
		{
			UnityEngine.Object.Destroy(Inst.gameObject);
			Inst = null;
		}

		// Loads the prefab named after this class and adds it as a child of the view manager; its
		// Awake then sets Inst. Yielding the coroutine lets callers wait until the load completes.
		var routine = TeldatiaModuleManager.assetModule.LoadAsset<GameObject>(typeof(TutorialManager).Name, prefab =>
		{
			NGUITools.AddChild(ViewManager.Inst.gameObject, prefab);
		});
		yield return TeldatiaThread.inst.StartCoroutine(routine);
	}

	public static void SetMask(bool value)
	{
		// Does nothing when the manager or its mask is missing.
		if (Inst != null && Inst.mask != null)
		{
			Inst.mask.SetActive(value);
		}
	}

	/// <summary>
	/// 任務完成時
	/// </summary>
	/// <param name="missionData">Mission data.</param>
	public static void OnMissionCompleted(MissionData missionData)
	{
		// Checks the entries in order. The first entry that matches the mission id and whose
		// progress is at or above the current value raises progress and stops the scan. Example:
		// with missions {5, 7}, missionProgress {120, 130} and current progress 125, completing 7
		// sets progress to 130, while completing 5 leaves it at 125.
		for (int i = 0; i < Inst.missions.Length; i++)
		{
			if (missionData.id == Inst.missions[i])
			{
				if (tutorialService.progress <= Inst.missionProgress[i])
				{
					tutorialService.progress = Inst.missionProgress[i];
					break;
				}
			}
		}
	}

	/// <summary>
	/// 成就升級時
	/// </summary>
	/// <param name="aid">Aid.</param>
	public static void OnAchievementCompleted(long aid)
	{
		// Example: with achievementProgress 130, a matching aid at progress 120 sets progress to
		// 130; at 140 nothing changes.
		if (Inst.achievementId == aid && tutorialService.progress <= Inst.achievementProgress)
		{
			TeldatiaModuleManager.dataModule.tutorialService.progress = Inst.achievementProgress;
		}
	}

	public static void OnChangeEquipCompleted()
	{
		if (tutorialService.progress <= Inst.changeEquipProgress)
		{
			tutorialService.progress = Inst.changeEquipProgress;
		}
	}

	/// <summary>
	/// 召喚伙伴完成時
	/// </summary>
	/// <param name="partnerId">Partner identifier.</param>
	public static void OnSummonCompleted(long partnerId)
	{
		if (partnerId == Inst.summonPartnerId &&
		    tutorialService.progress <= Inst.summonPartnerProgress)
		{
			tutorialService.progress = Inst.summonPartnerProgress;
		}
	}

	/// <summary>
	/// 等級提升完成時
	/// </summary>
	/// <param name="partnerId">Partner identifier.</param>
	public static void OnLevelUpCompleted(long partnerId)
	{
		if (partnerId == Inst.levelUpPartnerId &&
		    tutorialService.progress <= Inst.levelUpPartnerProgress)
		{
			tutorialService.progress = Inst.levelUpPartnerProgress;
		}
	}

	/// <summary>
	/// 顯示公告
	/// </summary>
	/// <returns><c>true</c>, if show bulletin was shoulded, <c>false</c> otherwise.</returns>
	public bool ShouldShowBulletin()
	{
		// Strictly greater: with the default 200, progress 200 still hides the bulletin and 201
		// shows it.
		return (TeldatiaModuleManager.dataModule.tutorialService.progress > dontShowBulletinProgress);
	}

	/// <summary>
	/// 戰報畫面的再一次按鈕是否啟用。
	/// </summary>
	public static bool IsEnableBattleReportViewAgainButton()
	{
		// The button is disabled only while progress equals this value exactly (140 by default);
		// any other progress enables it.
		return (tutorialService.progress != Inst.disableBattleReportViewAgainButton);
	}

	/// <summary>
	/// 伙伴第二階數開啟教學步驟後，進度值設為starRankUpProgress	。
	/// 預設116（伙伴第二階 教學）
	/// </summary>
	public static void OnStarRankUp()
	{
		// Strict less-than here, but when progress already equals starRankUpProgress nothing would
		// change anyway, so the outcome matches the <= checks in the other handlers.
		if (tutorialService.progress < Inst.starRankUpProgress)
		{
			tutorialService.progress = Inst.starRankUpProgress;
		}
	}

	public static void OnDecomposeEquipment (long equipId)
	{
		// Only the configured equipment id advances progress, and only from below
		// decomposeEquipProgress (620 by default).
		if (tutorialService.progress < Inst.decomposeEquipProgress &&
			equipId == Inst.decomposeEquipId)
		{
			tutorialService.progress = Inst.decomposeEquipProgress;
		}
	}

	/// <summary>
	/// 控制戰報畫面的聚光燈，以及左右兩邊小劇情
	/// 會操作到聚光燈位置，以及左右兩邊顯示對話的位置
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <param name="actGroup2">Act group2.</param>
	public static void SetSpotlight(bool isActive, float x = 0, float y = 0, int actGroup2 = -1)
	{
		if (isActive)
		{
			target_x = x;
			target_y = y;

			Inst.spotlight.gameObject.SetActive(true);
			// Dividing by the widget size turns the point into a UV offset, which is then negated.
			// Example: x = 100 and y = -50 on a 400 by 200 spotlight give target_uv (-0.25, 0.25).
			target_uv = new Vector2(target_x / Inst.spotlight.width * -1f, target_y / Inst.spotlight.height * -1f);

			// The narrator is only shown when an act group is given; the default of -1 leaves the
			// narrator untouched.
			if (actGroup2 > -1)
				Inst.DisplayNarrator(isActive, x, y, actGroup2);
		}
		else
		{
			Inst.spotlight.gameObject.SetActive(false);
			// Turning the spotlight off also hides the narrator.
			Inst.DisplayNarrator(false);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if (spotlight.gameObject.activeSelf)
		{
			// Recomputes the UV target when the widget size has changed, because target_uv was
			// derived from the old width and height.
			if (texWidth != spotlight.width || texHeight != spotlight.height)
			{
				texWidth = spotlight.width;
				texHeight = spotlight.height;
				target_uv = new Vector2(target_x / spotlight.width * -1f, target_y / spotlight.height * -1f);
			}
			// MoveTowards advances at most 2 UV units per second, so a move from 0 to -0.25 takes
			// about 0.125 seconds. The UV rect size is held at 1 by 1.
			float stepPerSecond = 2f;
			float step = stepPerSecond * Time.deltaTime;
			var pos = spotlight.uvRect.position;

			var size = new Vector2(1f, 1f);
			// This exact comparison works because MoveTowards returns the target itself once it is
			// within one step, so movement stops on arrival.
			if (spotlight.uvRect.position.Equals(target_uv))
				return;

			pos = Vector2.MoveTowards(spotlight.uvRect.position, target_uv, step);
			spotlight.uvRect = new Rect(pos, size);
		}
	}

	private void OnDestroy()
	{
		// Clears the singleton; SetMask then becomes a no-op.
		Inst = null;
	}

	/// <summary>
	/// 控制戰報畫面的聚光燈，以及左右兩邊小劇情
	/// - 此處會決定顯示的是narrator的哪一邊，不能在別外控制顯示哪邊
	/// - x,y用narrator的頂點來計算narrator UI上下左右該顯示在哪邊
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <param name="actGroup2">Act group2.</param>
	public void DisplayNarrator(bool isActive, float x = 0, float y = 0,
	                            	int actGroup2 = -1)
	{
		//沒有narrator
		if (narrator == null)
		{
			return;
		}

		//顯示新教學
		if (isActive)
		{
			//1.從Excel裡面得到這個教學的劇情
			var act = TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>()
				.FirstOrDefault(e => e.group == actGroup2);
			// If no act row matches the group, the narrator stays in its current state.
			if (act == null)
				return;

			narrator.gameObject.SetActive(true);
			Vector3 XY = new Vector3(x, y, 0);
			// The box is placed 550 units toward the opposite side of the point and 70 units above
			// it, with y capped at half the first UIRoot's active height. Example: the point
			// (-300, 400) with an active height of 720 gives (250, 360).
			if (x < 0)
				XY.x = XY.x + 550f;
			else
				XY.x = XY.x - 550f;

			XY.y = XY.y + 70f;

			int halfHeight = UIRoot.list[0].activeHeight / 2;
			XY.y = Mathf.Min(halfHeight, XY.y);

			//對白上色，目前為黑色
			string message = string.Format("[{0}]{1}[-]", "000000", act.dialog);

			narrator.transform.localPosition = XY;

			//4.設定旁白要站在哪邊
			narrator.SetText(x < 0, message);
		}
		else
		{
			narrator.gameObject.SetActive(false);
		}
	}
}
