/*
 * Holds the homepage's list of system-open prompts and picks which one, if any, applies now.
 * Launch opens the chosen prompt's window, or runs the fallback action when none applies.
 * HasTutorialSystemOpen reports whether one exists, and both read the static instance set in
 * Awake.
 */
using System.Linq;
using UnityEngine;

public class TutorialSystemOpenHomepage : MonoBehaviour
{
	private static TutorialSystemOpenHomepage inst;
	public TutorialSystemOpen[] tasks;
	private ITutorialService tutorialService;
	private IPlayerService playerService;

	private void Awake()
	{
		TutorialSystemOpenHomepage.inst = this;
	}

	private void Start()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		this.tutorialService = dataModule.tutorialService;
		this.playerService = dataModule.playerService;
	}

	private void OnDestroy()
	{
		TutorialSystemOpenHomepage.inst = null;
	}

	public static bool HasTutorialSystemOpen()
	{
		// Requires a live homepage instance, since the task list comes from inst.
		var task = GetOpenNewTask(TutorialSystemOpenHomepage.inst.tasks);
		return task != null;
	}

	public static void Launch(System.Action action = null)
	{
		var task = GetOpenNewTask(TutorialSystemOpenHomepage.inst.tasks);
		if (task != null)
			TutorialSystemOpenWindow.OpenByResources(task);
		else if (action != null)
			action.Invoke();
	}

	/// <summary>
	/// Keeps the tasks whose level is at or below the player's and whose inclusive progress range
	/// holds the current progress, then takes the first after ordering by level and then
	/// maxProgress. Returns null when nothing qualifies or when the chosen task's target system is
	/// not open.
	/// </summary>
	public static TutorialSystemOpen GetOpenNewTask(TutorialSystemOpen[] tasks)
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		var playerService = dataModule.playerService;
		var tutorialService = dataModule.tutorialService;
		// 其實不需要 ToList()
		var task = tasks
.Where(x => playerService.Level >= x.level && tutorialService.progress >= x.minProgress && tutorialService.progress <= x.maxProgress)
			.ToList()
			.OrderThenBy(x => x.level, x => x.maxProgress)
			.FirstOrDefault();
		if (task == null)
			return null;

		//要判斷工作內容要執行的目標系統有沒有被啟用。如果沒有，TutorialSystemOpen會被無限呼叫卡死。
		var systemIdService = dataModule.systemIdService;
		if (!systemIdService.CheckSystemOpenState(task.systemIdEnum,false))
		{
			Debug.LogError(task.gameObject.name + "可能導致卡住，故放棄執行。");
			return null;
		}

		return task;
	}
}
