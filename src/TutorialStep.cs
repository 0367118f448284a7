/*
 * A scripted tutorial step that watches the shared tutorial progress each frame. It launches once
 * its comparison holds and the object at refObjectPath is active in the hierarchy. Launching can
 * deactivate every other step, raise the mask and wait startDelaySeconds, then either plays the
 * actGroup dialogue and calls AfterTalk, or shows the first tip directly. Clicking a tip through
 * OnClick hides the tip, waits endDelaySeconds and forwards the click. It can then drop the mask,
 * update progress per setProgressType, deactivate this step and turn the spotlight off.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 教學步驟
/// </summary>
public class TutorialStep : MonoBehaviour
{
	public enum ComparerType
	{
		Equals,
		LessThan,
		LessThanOrEqualTo,
		Between,
	}

	public enum SetProgressType
	{
		None,
		Increment,
		Add,
		Set,
	}

	[Tooltip("比較方式")]
	public ComparerType compareType;
	[Tooltip("比較型態為Between時才有用")]
	public int minProgress;
	[Tooltip("當教學進度為此值時，該畫面顯示")]
	public int progress;
	[Tooltip("劇情對白")]
	public int actGroup;
	[Tooltip("一句的對白")]
	public int actGroup2;

	[Tooltip("結束時，進度值的設定方式")]
	public SetProgressType setProgressType;
	[Tooltip("設定的進度值")]
	public int value;

	[Tooltip("啟動延遲時間")]
	public float startDelaySeconds;
	[Tooltip("結束延遲時間")]
	public float endDelaySeconds;

	[Tooltip("這個任務所有的提示鍵。陣列長度限制為1")]
	public TutorialTip[] tips;
	
	[Tooltip("本教學步驟啟動時，是否開啟遮罩")]
	public bool isOpenMask;
	[Tooltip("本教學步驟啟動時，是否關閉遮罩")]
	public bool isCloseMask;
	[Tooltip("參考物件路徑(依哪個物件決定是否作用)")]
	public string refObjectPath;

	[Tooltip("本物件啟動時，關閉其餘教學步驟")]
	public bool isDeactiveOthers;

	private ITutorialService tutorialService;
	private bool isLaunching;

	private GameObject refObject;

	public Camera uiCamera
	{
		get { return ViewManager.Inst.UI_Camera.cachedCamera; }
	}

	void Start()
	{
		this.tutorialService = TeldatiaModuleManager.dataModule.tutorialService;

		foreach (var tip in tips)
		{
			tip.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		//終止教學
		if (TutorialManager.IsDisable)
			return;

		//步驟已過，不重複執行
		if (progress  < tutorialService.progress)
		{
			return;
		}

		//正在啟用中 || 不觸發任何事件
		if (isLaunching || !IsTrigger())
		{
			return;
		}

		//依參考物件判定是否作用
		if (refObject == null)
			refObject = GameObject.Find(this.refObjectPath);

		if (refObject == null)
			return;

		if (refObject.activeInHierarchy && !isLaunching)
		{
			StartCoroutine(LaunchRoutine());
		}
	}

	public bool IsTrigger()
	{
		switch (compareType)
		{
			case ComparerType.Equals:
				return tutorialService.progress == progress;
			case ComparerType.LessThan:
				return tutorialService.progress < progress;
			case ComparerType.LessThanOrEqualTo:
				return tutorialService.progress <= progress;
			// Inclusive range. Example: with minProgress 100 and progress 110, the step triggers
			// at 100 through 110.
			case ComparerType.Between:
				return (tutorialService.progress >= minProgress && tutorialService.progress <= progress);
			default:
				return false;
		}
	}

	private IEnumerator LaunchRoutine()
	{
		if (this.isDeactiveOthers)
		{
			TutorialStep[] others = FindObjectsOfType<TutorialStep>();
			foreach (var item in others)
			{
				if (item != this)
				{
					item.gameObject.SetActive(false);
				} 
			}
		}


		// Set before the first yield, so Update does not start a second launch during the start
		// delay.
		isLaunching = true;
		if (isOpenMask)
		{
			TutorialManager.SetMask(true);
		}

		yield return new WaitForSeconds(this.startDelaySeconds);
		if (actGroup > 0)
		{
			TutorialTeacher.OpenByResources(actGroup, () => AfterTalk());
		}
		else
		{
			SetTips(true);
		}
	}

	protected virtual void AfterTalk ()
	{
		SetTips(true);
	}

	private void SetTips(bool value)
	{
		// Sent both when showing and when hiding, to components on this GameObject; only tips[0]
		// is toggled.
		this.SendMessage("OnTutorialTipActive", SendMessageOptions.DontRequireReceiver);

		if (tips != null && tips.Length > 0)
		{
			this.tips[0].gameObject.SetActive(value);
		}
	}

	private void AddTutorialProgress()
	{
		switch (setProgressType)
		{
			case SetProgressType.None:
				break;
			case SetProgressType.Increment:
				// Example: at progress 140, Increment gives 141, Add with value 5 gives 145, and
				// Set with value 5 gives 5.
				this.tutorialService.progress = this.tutorialService.progress + 1;
				break;
			case SetProgressType.Add:
				this.tutorialService.progress = this.tutorialService.progress + value;
				break;
			case SetProgressType.Set:
				this.tutorialService.progress = value;
				break;
		}
	}
	
	public void OnClick(TutorialTip tutorialTip)
	{
		if (!tutorialTip.CanClick)
		{
			return;
		}
		SetTips(false);
		StartCoroutine(OnClickRoutine(tutorialTip));
	}
	
	private IEnumerator OnClickRoutine(TutorialTip tutorialTip)
	{
		yield return new WaitForSeconds(this.endDelaySeconds);

		tutorialTip.SendClickMessage();

		if (isCloseMask)
		{
			TutorialManager.SetMask(false);
		}
		// Progress changes after the click is forwarded and the mask is handled, and before the
		// step deactivates itself.
		AddTutorialProgress();

		if (tutorialTip != null && this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
		TutorialManager.SetSpotlight(false, 0, 0);
	}
	

}
