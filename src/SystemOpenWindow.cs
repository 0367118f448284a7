/*
 * A singleton front view that shows a TutorialSystemOpen's message. When clicked, it sets tutorial
 * progress to that entry's setValue and changes to its system id. OpenByResources reuses the live
 * instance registered in Awake, or loads one through GetFrontView and configures it in the
 * callback. OnDestroy clears the reference.
 */
using UnityEngine;

public class SystemOpenWindow : FrontView
{
	private static SystemOpenWindow inst;

	[Tooltip("顯示文字元件")]
	[SerializeField]
	private UILabel messageText;

	private TutorialSystemOpen data;

	private void Awake()
	{
		inst = this;
	}

	public static void OpenByResources(TutorialSystemOpen tutorialSystemOpen)
	{
		if (inst == null)
			FrontView.GetFrontView<SystemOpenWindow>(delegate(SystemOpenWindow window)
				{
					window.OpenByScene(tutorialSystemOpen);
				});
		else
			inst.OpenByScene(tutorialSystemOpen);
	}

	private void OpenByScene(TutorialSystemOpen tutorialSystemOpen)
	{
		this.data = tutorialSystemOpen;
		this.messageText.text = tutorialSystemOpen.message;
		this.Open();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		inst = null;
	}

	public void OnClick()
	{
		var tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
		tutorialService.progress = data.setValue;
		tutorialService.ChangeViewBySystemId(data.systemIdEnum);
	}
}
