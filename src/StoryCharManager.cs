/*
 * Keeps a pool of story character objects keyed by partner id, built by Preload from a list of
 * story lines, then places up to two characters (left and right) for each line and reports when
 * their entry and exit animations end. Preload destroys any earlier characters, counts the copies
 * each id needs, groups ids by art asset, loads those assets and instantiates the copies at
 * stayPos. ShowChar returns the previous line's characters to the pool and pops one per filled
 * side. Each finished animation calls back and lowers a counter, and at zero StorySystem gets
 * CharEnd or CharExitEnd. CharDetail turns one story line into the settings for one side's
 * character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class StoryCharManager : MonoBehaviour
{

	// ------------------------------
	// 錨點座標
	// ------------------------------
	[SerializeField] private Transform leftStayAnchor;
	[SerializeField] private Transform leftShowAnchor;
	[SerializeField] private Transform rightStayAnchor;
	[SerializeField] private Transform rightShowAnchor;
	[SerializeField] private Transform leftBottomStayAnchor;
	[SerializeField] private Transform rightBottomStayAnchor;

	/// <summary>
	/// Pooled characters are parked at this position under this transform when not in use; Preload
	/// creates them here and Init moves them back here.
	/// </summary>
	private Vector3 stayPos = new Vector3(10000f, 0, 0);

	// ------------------------------
	// 內部參數
	// ------------------------------
	private Dictionary<long, Stack<StoryCharAbstract>> storyCharPool;		// 劇情角色物件池
	/// <summary>
	/// Characters popped for the current line; Init pushes every one back onto its pool before the
	/// next line is placed.
	/// </summary>
	private List<StoryCharAbstract> useChar;								// 該劇情中有用到的角色
	/// <summary>
	/// ShowChar sets this to the number of filled sides, and OnCharAdmissionEnd counts it down.
	/// </summary>
	private	int										admissionCount;			// 計算進場角色數量
	private	int										exitCount;				// 計算退場角色數量
	private	StoryData								storyData;				// 劇情內容


	/// <summary>
	/// Coroutine that yields one frame after each destroyed or created character to spread the work
	/// over frames; it must run to the end before ShowChar, because SetChar reads storyCharPool.
	/// </summary>
	public IEnumerator Preload(StoryData[] storyDataList)
	{
		// 銷毀原本劇情中所有角色
		if (useChar != null)
		{
			foreach (var chars in useChar)
			{
				if (chars == null) continue;
				DestroyImmediate(chars.gameObject);
				yield return null;
			}
		}
		if (storyCharPool != null)
		{
			foreach (var chars in storyCharPool.Values)
			{
				if (chars == null) continue;
				while (chars.Count > 0)
				{
					DestroyImmediate(chars.Pop().gameObject);
					yield return null;
				}
			}
		}
		// Set to null so the next Init builds a new list instead of pushing destroyed characters
		// into the new pool.
		useChar = null;


		// 創建劇情角色物件池
		storyCharPool = new Dictionary<long, Stack<StoryCharAbstract>>();
		// Maps each id to the number of copies needed. For lines (left 5, right 7) then (left 5,
		// right 5), the first adds 5→1 and 7→1 and the second raises 5 to 2, so both sides can
		// show id 5 at once.
		Dictionary<long, int> createCount = new Dictionary<long, int>();		// 創建角色數量
		foreach (var data in storyDataList)
		{
			// 若左右兩邊是同一個角色，則生兩個
			if (data.left == data.right)
			{
				// A line whose shared id counts as empty adds nothing.
				if (StorySystem.IsFieldNull(data.left.ToString())) continue;
				if (createCount.ContainsKey(data.left)) createCount[data.left] = 2;
				else createCount.Add(data.left, 2);
				continue;
			}

			// 左右兩邊不是同一個角色，另外創建
			if (!StorySystem.IsFieldNull(data.left.ToString()) && !createCount.ContainsKey(data.left))
				createCount.Add(data.left, 1);
			if (!StorySystem.IsFieldNull(data.right.ToString()) && !createCount.ContainsKey(data.right))
				createCount.Add(data.right, 1);
		}

		// 透過 PartnerData 轉換成 「AssetId – CharID」的對照表
		Dictionary<string, List<long>> ids = new Dictionary<string, List<long>>();
		foreach (var id in createCount.Keys)
		{
			// Ids with no PartnerData are logged and get no pool; SetChar later logs them again
			// and skips the entry animation.
			PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(id);
			if (partnerData == null)
			{
				TeldatiaDebug.LogError("StoryCharManager.Preload()：『角色ID : " + id + "』不在 MOM_Settings 內，請檢查 MOM_Story_Settings.IndexGroup.角色名稱 與 MOM_Settings.PartneData 的角色清單是否一致！");
				continue;
			}

			// 優先使用 Live2D 美術資源，若沒有資源再使用 CG 資源
			string assetId = StorySystem.IsFieldNull(partnerData.live2dAssetId) ? partnerData.cgAssetId : partnerData.live2dAssetId;
			// Partner ids that share the same asset id are listed together under it.
			if (!ids.ContainsKey(assetId)) ids.Add(assetId, new List<long>());
			ids[assetId].Add(id);
		}

		// 載入角色美術資源
		IAssetModule assetModule = TeldatiaModuleManager.assetModule;
		// A single AssetWork loads every distinct asset id, and the coroutine waits on it before
		// work.list and Load are read.
		AssetWork work = assetModule.CreateWork();
		foreach (var e in ids) work.Add(e.Key);
		yield return TeldatiaThread.inst.StartCoroutine (work.Wait ());

		// 產生劇情角色物件池
		foreach (var id in work.list)
		{
			// Each prefab is loaded once per asset id and reused for every partner id listed under
			// it.
			GameObject prefab = work.Load<GameObject>(id);

			foreach (var charId in ids[id])
			{
				// 確認 live2dID 是否有對應的prefab
				if (prefab == null)
				{
					TeldatiaDebug.LogError("StoryCharManager.Preload()：欲產生的角色『" + charId + "』的資源「" + id + "」不在專案內，請找 UI 視覺協助處理！");
					continue;
				}

				// 創建物件池
				storyCharPool.Add(charId, new Stack<StoryCharAbstract>());

				// 產生角色
				for (int i=0; i<createCount[charId]; ++i)
				{
					// Each copy is created under this transform at stayPos.
					StoryCharAbstract storyChar = CreateUtils.CreateByPrefab<StoryCharAbstract>(prefab, transform, stayPos, true);

					// 確認是否有空物件有掛 StoryChar 腳本
					if (storyChar == null)
					{
						TeldatiaDebug.LogError("StoryCharManager.Preload()：欲產生的角色『" + charId + "』的資源「" + id + "」沒有<StoryChar>腳本，請找前端技術協助處理！");
						break;
					}

					// 【有】設定相機
					StoryCharLive2D storyCharLive2D = storyChar as StoryCharLive2D;
					// Live2D characters are told to render through the CameraBack camera.
					if (storyCharLive2D != null) storyCharLive2D.SetRenderCamera(CameraBack.Inst.GetComponent<Camera>());

					// 創建物件池
					storyCharPool[charId].Push(storyChar);
					yield return null;
				}
			}
		}

		// 生成完成
		StorySystem.Log("StoryCharManager.Preload()：預載角色結束！共有「" + storyCharPool.Count + "」種角色！");
	}

	/// <summary>
	/// 顯示角色至畫面
	/// </summary>
	public void ShowChar(StoryData _storyData, int index)
	{
		// 初始化
		Init(_storyData);

		// 設定進場角色相關參數
		if (!StorySystem.IsFieldNull(storyData.left.ToString())) ++admissionCount;
		// Example: left filled and right empty gives admissionCount 1, so the single
		// OnCharAdmissionEnd callback brings it to 0 and sets CharEnd.
		if (!StorySystem.IsFieldNull(storyData.right.ToString())) ++admissionCount;
		// With no filled side, CharEnd is set right away and both SetChar calls return without
		// calling back.
		if (admissionCount <= 0)
		{
			AdmissionEnd();
		}

		// 設定角色
		SetChar(StoryEnum.Direct.Left, index);
		SetChar(StoryEnum.Direct.Right, index);
	}

	/// <summary>
	/// 角色退場
	/// </summary>
	public void CharExit()
	{
		// 退場無須進行任何動作
		if (StorySystem.IsFieldNull(storyData.exits))
		{
			// When the line has no exits, CharExitEnd is set at once.
			ExitEnd();
			return;
		}

		// 設定退場角色相關參數
		List<long> closeList = storyData.exits.Split(',').Select(x => long.Parse(x)).ToList();
		bool hasExit = false;
		foreach (var char_ in useChar)
		{
			if (!closeList.Contains(char_.CharDetail.PartnerData.id)) continue;
			hasExit = true;
			// Each started exit raises exitCount; OnCharExitEnd lowers it, and ExitEnd fires at
			// zero. The second argument tells the coroutine whether the character is Live2D.
			++exitCount;
			StartCoroutine(char_.CharExit(OnCharExitEnd, char_ is StoryCharLive2D));
		}
		// If no current character is in the exits list, no callback would come, so the end status
		// is set here.
		if (!hasExit)
		{
			ExitEnd();
			return;
		}
	}

	/// <summary>
	/// Each of these reads its anchor's localPosition on every call.
	/// </summary>
	public Vector3 LeftStayPosition { get { return leftStayAnchor.localPosition; } }
	public Vector3 LeftShowPosition { get { return leftShowAnchor.localPosition; } }
	public Vector3 RightStayPosition { get { return rightStayAnchor.localPosition; } }
	public Vector3 RightShowPosition { get { return rightShowAnchor.localPosition; } }
	public Vector3 LeftBottomStayPosition { get { return leftBottomStayAnchor.localPosition; } }
	public Vector3 RightBottomStayPosition { get { return rightBottomStayAnchor.localPosition; } }

	/// <summary>
	/// Resets storyData and both counters, then returns the previous line's characters: moves each
	/// back to stayPos, clears it, pushes it onto the pool for its partner id and closes Live2D
	/// effects. The push needs the pool keys Preload created.
	/// </summary>
	private void Init(StoryData _storyData)
	{
		storyData = _storyData;
		admissionCount = 0;
		exitCount = 0;

		if (useChar == null)
		{
			useChar = new List<StoryCharAbstract>();
		}
		else
		{
			foreach (StoryCharAbstract char_ in useChar)
			{
				CreateUtils.SetParent(char_.transform, transform, stayPos);
				char_.ClearInitObject();
				storyCharPool[char_.CharDetail.PartnerData.id].Push(char_);

				// 把動態效果關閉
				if (char_ is StoryCharLive2D) ((StoryCharLive2D)char_).Close();
			}
			useChar.Clear();
		}
	}

	/// <summary>
	/// Closes Live2D effects on the current characters and hides this object; the characters stay
	/// in useChar until the next Init.
	/// </summary>
	public void Close()
	{
		if (useChar != null)
		{
			// 把動態效果關閉
			foreach (StoryCharAbstract char_ in useChar)
			{
				if (char_ is StoryCharLive2D) ((StoryCharLive2D)char_).Close();
			}
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns without a callback when the side is empty, which matches ShowChar not counting that
	/// side.
	/// </summary>
	private void SetChar(StoryEnum.Direct direct, int index)
	{
		// 設定角色參數
		long id = 0;
		switch(direct)
		{
			case StoryEnum.Direct.Left:
				if (StorySystem.IsFieldNull(storyData.left.ToString())) return;
				id = storyData.left;
				break;
			case StoryEnum.Direct.Right:
				if (StorySystem.IsFieldNull(storyData.right.ToString())) return;
				id = storyData.right;
				break;
			default:
				throw new NotSupportedException("未知的類型StoryEnum.Direct：" + direct);
		}

		// 判斷是否有沒有池子
		if (!storyCharPool.ContainsKey(id) || storyCharPool[id] == null || storyCharPool[id].Count <= 0)
		{
			PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(id);
			if (partnerData == null)
			{
				TeldatiaDebug.LogError("StoryCharManager.SetChar()：劇情編號 = " + storyData.id + "，partnerData = null ，id = " + id + "，index = " + index);
			}
			else
			{
				string assetID = StorySystem.IsFieldNull(partnerData.live2dAssetId) ? partnerData.cgAssetId : partnerData.live2dAssetId;
				string error = string.Empty;
				if (!storyCharPool.ContainsKey(id)) error = "!storyCharPool.ContainsKey(" + id + ")";
				else if (storyCharPool[id] == null) error = "storyCharPool[" + id + "] == null";
				else if (storyCharPool[id].Count <= 0) error = "storyCharPool[" + id + "].Count <= 0";
				TeldatiaDebug.LogError("StoryCharManager.SetChar()：劇情編號 = " + storyData.id + "，error = " + error + "，角色名稱 = " + partnerData.name + "，assetID = " + assetID + "，useChar.count = " + (useChar == null ? 0 : useChar.Count) + "，index = " + index);
			}

			// 不會執行進場動畫
			OnCharAdmissionEnd();
			return;
		}

		// The same id on both sides pops two different copies, which Preload made by setting the
		// count to 2.
		StoryCharAbstract char_ = storyCharPool[id].Pop();

		// The expression from this copy's previous CharDetail is passed on (0 for a new copy);
		// CharDetail keeps it when the character is not the speaker and otherExpression is 0.
		char_.ShowChar(new CharDetail(storyData, direct, char_.CharDetail == null ? 0 : char_.CharDetail.Expression), OnCharAdmissionEnd);
		useChar.Add(char_);
	}

	/// <summary>
	/// For each Live2D character whose CharDetail marks it as speaker, calls SetSpeaker(null); an
	/// empty speaker field skips everything.
	/// </summary>
	public void SetSpeaker()
	{
		if (StorySystem.IsFieldNull(storyData.speaker.ToString())) return;
		foreach (StoryCharAbstract char_ in useChar)
		{
			if (!char_.CharDetail.IsSpeaker) continue;

			if (!(char_ is StoryCharLive2D)) continue;
			StoryCharLive2D live = (StoryCharLive2D)char_;
			live.SetSpeaker(null);
		}
	}

	private void OnCharAdmissionEnd()
	{
		// Because the check is <=, every callback after the count reaches zero sets CharEnd again.
		--admissionCount;
		if (admissionCount <= 0) AdmissionEnd();

		StorySystem.Log("StoryCharManager.OnCharAdmissionEnd()：角色進場結束，尚餘「" + admissionCount + "」位尚未結束！");
	}

	private void AdmissionEnd()
	{
		StorySystem.Inst.SetStatus(StorySystem.StoryStatus.CharEnd);
	}	

	private void OnCharExitEnd()
	{
		--exitCount;
		if (exitCount <= 0) ExitEnd();
	}

	private void ExitEnd()
    {
		StorySystem.Inst.SetStatus(StorySystem.StoryStatus.CharExitEnd);
	}

	/// <summary>
	/// 角色資料
	/// </summary>
	public class CharDetail
	{
		/// <summary>
		/// If no PartnerData is found, only Direct is set and every other property keeps its
		/// default (0 or false). SetChar runs before SetExtra because it resets Brightness to 0,
		/// which SetExtra may then overwrite.
		/// </summary>
		public CharDetail(StoryData storyData, StoryEnum.Direct direct, int lastExpression)
		{
			Direct = direct;
			SetPartner(storyData, direct);
			if (PartnerData == null) return;
			SetAdmissionChar(storyData);
			SetExitChar(storyData);
			SetChar(storyData, lastExpression);
			SetExtra(storyData);
			IsSpeaker = storyData.speaker.Equals(PartnerData.id);
		}

		public StoryEnum.Direct Direct { get; private set; }
		public PartnerData PartnerData { get; private set; }
		public int AdmissionType { get; private set; }
		public float AdmissionSpeed { get; private set; }
		public int ExitType { get; private set; }
		public float ExitSpeed { get; private set; }
		public int Expression { get; private set; }
		public int Mood { get; private set; }
		public int Dynamic { get; private set; }
		public int Brightness { get; private set; }
		public bool IsSpeaker { get; private set; }

		private void SetPartner(StoryData storyData, StoryEnum.Direct direct)
		{
			long id = -1;
			switch(direct)
			{
				case StoryEnum.Direct.Left:
					id = storyData.left;
					break;
				case StoryEnum.Direct.Right:
					id = storyData.right;
					break;
				default:
					throw new NotSupportedException("未知的類型StoryEnum.Direct：" + direct);
			}

			// An empty id leaves PartnerData null, and the constructor then stops.
			if (StorySystem.IsFieldNull(id.ToString())) return;
			PartnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(id);
		}

		private void SetAdmissionChar(StoryData storyData)
		{
			if (StorySystem.IsFieldNull(storyData.admissions))
			{
				AdmissionType = 0;
				AdmissionSpeed = 0;
				return;
			}

			// Only ids listed in admissions get admissionDirection and admissionSpeed; any other
			// character gets type 0 and speed 0.
			List<long> admissionList = storyData.admissions.Split(',').Select(x => long.Parse(x)).ToList();
			if (!admissionList.Contains(PartnerData.id))
			{
				AdmissionType = 0;
				AdmissionSpeed = 0;
				return;
			}

			AdmissionType = storyData.admissionDirection;
			AdmissionSpeed = storyData.admissionSpeed;
		}

		private void SetExitChar(StoryData storyData)
		{
			if (StorySystem.IsFieldNull(storyData.exits))
			{
				ExitType = 0;
				ExitSpeed = 0;
				return;
			}

			// Same rule as admissions, using exits, exitDirection and exitSpeed.
			List<long> exitList = storyData.exits.Split(',').Select(x => long.Parse(x)).ToList();
			if (!exitList.Contains(PartnerData.id))
			{
				ExitType = 0;
				ExitSpeed = 0;
				return;
			}

			ExitType = storyData.exitDirection;
			ExitSpeed = storyData.exitSpeed;
		}

		/// <summary>
		/// Example: speaker 7, this character 5, otherExpression 0 and lastExpression 3 give
		/// Expression 3; with otherExpression 2 it becomes 2. Only the speaker takes expression,
		/// mood and dynamic from the line; everyone else gets mood and dynamic 0.
		/// </summary>
		private void SetChar(StoryData storyData, int lastExpression)
		{
			// 沒有說話者或是角色不是說話者
			bool isSpeaker = storyData.speaker.Equals(PartnerData.id);
			Brightness = 0;
			if (StorySystem.IsFieldNull(storyData.speaker.ToString()) || !isSpeaker)
			{
				// 非說話者且 otherExpression 沒有填資料（Equals(0)），則使用上一個表情
				if (!isSpeaker && storyData.otherExpression.Equals(0)) Expression = lastExpression;
				else Expression = storyData.otherExpression;

				Mood = 0;
				Dynamic = 0;
				return;
			}

			// 說話者
			Expression = storyData.expression;
			Mood = storyData.mood;
			Dynamic = storyData.dynamic;
		}

		private void SetExtra(StoryData storyData)
		{
			if (StorySystem.IsFieldNull(storyData.extraEffect))
			{
				return;
			}

			// Only listed ids take extraEffectType as Brightness; everyone else keeps the 0 set in
			// SetChar.
			List<long> effectList = storyData.extraEffect.Split(',').Select(x => long.Parse(x)).ToList();
			if (effectList.Contains(PartnerData.id))
			{
				Brightness = storyData.extraEffectType;
				return;
			}
		}
	}
}
