/*
 * A singleton front view that displays a TutorialSystemOpen's message. OpenByResources configures
 * the live instance set in Awake, or loads one through GetFrontView; OnDestroy clears it.
 */
using UnityEngine;

public class TutorialSystemOpenWindow : FrontView
{
	/// <summary>
	/// 單例
	/// </summary>
	/// <value>The inst.</value>
	public static TutorialSystemOpenWindow Inst
	{
		get;
		private set;
	}

	[Tooltip("顯示文字元件")]
	[SerializeField]
	private UILabel messageText;

	private TutorialSystemOpen tutorialSystemOpen;

	void Awake()
	{
		Inst = this;
	}

	public static void OpenByResources(TutorialSystemOpen tutorialSystemOpen)
	{
		if (Inst == null)
			FrontView.GetFrontView<TutorialSystemOpenWindow>(window => window.OpenByScene(tutorialSystemOpen));
		else
			Inst.OpenByScene(tutorialSystemOpen);
	}

	private void OpenByScene(TutorialSystemOpen tutorialSystemOpen)
	{
		this.tutorialSystemOpen = tutorialSystemOpen;
		this.messageText.text = tutorialSystemOpen.message;
		this.Open();
	}

	public void OnClick()
	{
		var tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
		// Progress is written before the view changes, so setValue is already stored when the
		// target system's view opens.
		tutorialService.progress = tutorialSystemOpen.setValue;
		TeldatiaModuleManager.dataModule.tutorialService.ChangeViewBySystemId(tutorialSystemOpen.systemIdEnum);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Inst = null;
	}
}
