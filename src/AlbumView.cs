/*
 * Drives the album screen as a stack of AlbumPanel objects where only the top panel is active:
 * Push hides the current top and shows and initializes the new one, and Pop does the reverse.
 * OnStart loads the Albummap scene and parents the album map under 3DRoot. It then either shows
 * the entrance or rebuilds the stack from albumService.historyCached. On destruction the stack is
 * written back to that cache as "fieldName,panelData" strings, found by reflection over this
 * class's public fields, so the next visit can rebuild the same panels. The back button goes home
 * from one panel, plays book-close animations from two, and pops otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class AlbumView : View 
{
	public AlbumEntrance albumEntrance;
	public AlbumInfo[] albumInfo; // 0:AlbumMasterInfo, 1:AlbumFettersInfo, 2:AlbumCharacterInfo
	public AlbumPartnerDetail albumPartnerDetail;
	public CharacterData characterDetail;
	public GameObject btn_Back;


	[HideInInspector]
	public AlbumMasterInfo albumMasterInfo;
	[HideInInspector]
	public AlbumFettersInfo albumFettersInfo;
	[HideInInspector]
	public AlbumCharacterInfo albumCharacterInfo;

	/// <summary>
	/// Navigation stack; its top panel is the only one kept active.
	/// </summary>
	private Stack<AlbumPanel> history;

	private IAlbumService albumService;

	/// <summary>
	/// Set together with isBookAnimationPlaying when the book starts closing, and cleared by its
	/// own wait coroutine two seconds later; while either flag is set, the back button is ignored.
	/// </summary>
	private bool isCameraAnimationPlaying = false;

	private bool isBookAnimationPlaying = false;

	public static AlbumView Inst { get; private set; }

	protected override IEnumerator OnStart(object param)
	{
		Inst = this;
		history = new Stack<AlbumPanel>();

		albumService = TeldatiaModuleManager.dataModule.albumService;

		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene("Albummap"));

		Create3DRoot();

		// Indexes follow the order noted on albumInfo; an entry of another type leaves the field
		// null because of the as-cast.
		albumMasterInfo = albumInfo[0] as AlbumMasterInfo;
		albumFettersInfo = albumInfo[1] as AlbumFettersInfo;
		albumCharacterInfo = albumInfo[2] as AlbumCharacterInfo;
		// A non-null cache means an earlier visit stored its history when it was destroyed.
		if (albumService.historyCached == null)
		{
			albumEntrance.Show();
		}
		else
		{
			yield return StartCoroutine(DeserializeHistory());
		}
		TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_10", false);
	}

	protected override void OverrideOnDestroy()
	{
		base.OverrideOnDestroy();
		Inst = null;
	}

	protected void Create3DRoot()
	{
		GameObject albumMap = AlbumMap.go;
		albumMap.transform.parent = GameObject.Find("3DRoot").transform;
		albumMap.transform.localPosition = Vector3.zero;
	}

	public void SerializeHistory()
	{
		// Enumerating a Stack goes from top to bottom and pushing reverses that, so the bottom
		// panel ends on top of this list; e.g. history [entrance, master on top] becomes list
		// [master, entrance on top].
		Stack<string> list = new Stack<string>();
		FieldInfo[] fs = GetType().GetFields();
		foreach (AlbumPanel p in history)
		{
			// Each panel is named by the public field that holds the same reference.
			string fname = fs.FirstOrDefault(x => x.GetValue(this) == p).Name; // FieldInfo.GetValue(object) is very slow. Fortunately we only have few of them.
			list.Push(fname + "," + p.Serialize());
		}

		albumService.historyCached = list;
	}

	public IEnumerator DeserializeHistory()
	{
		Stack<string> list = albumService.historyCached;
		// The list enumerates from its top, which is the original bottom, so pushing each panel
		// restores the original order with the last-shown panel on top.
		foreach (string s in list)
		{
			int pos = s.IndexOf(',');
			string fname = s.Substring(0, pos);
			string data = pos >= s.Length ? string.Empty : s.Substring(pos + 1);

			AlbumPanel p = (AlbumPanel)GetType().GetField(fname).GetValue(this);
			// The panel is shown while its Initialize runs, then hidden again before its saved
			// data is applied.
			p.gameObject.SetActive(true);
			yield return StartCoroutine(p.Initialize());
			p.gameObject.SetActive(false);
			p.Deserialize(data);
			history.Push(p);
		}
		// Clearing the cache makes the next OnStart show the entrance unless this view serializes
		// again on destruction.
		albumService.historyCached = null;
		history.Peek().gameObject.SetActive(true);
	}

	void OnDestroy()
	{
		// Runs before the stack is cleared so the current navigation is kept for the next visit.
		SerializeHistory();
		Inst = null;
		history.Clear();
		history = null;
	}

	public void OnClick_BtnBack()
	{
		if (history.Count == 1)
		{
			OnClick_BtnHome();
		}
		else if (history.Count == 2)
		{
			// Presses are ignored until both two-second waits have finished.
			if (isCameraAnimationPlaying || isBookAnimationPlaying)
			{
				return;
			}
			int BookIndex = TeldatiaModuleManager.dataModule.albumService.bookIndex;
			isCameraAnimationPlaying = true;
			isBookAnimationPlaying = true;

			Animator animator = AlbumMap.Inst.bookArray[BookIndex].GetComponent<Animator>();
			animator.Play("Close");
			StartCoroutine("WaitBookAnimation", 2f);

			Animator camera_animator = AlbumMap.Inst.camera_root_animation.GetComponent<Animator>();
			camera_animator.Play("Back");
			StartCoroutine("WaitCameraAnimation", 2f);

			// Hides the windows of the same book that was picked by bookIndex for the close
			// animation.
			albumInfo[BookIndex].leftWindow.SetActive(false);
			albumInfo[BookIndex].rightWindow.SetActive(false);
		}
		else
		{
			Pop();
		}
	}

	IEnumerator WaitCameraAnimation(float waitTime_)
	{
		yield return new WaitForSeconds(waitTime_);
		isCameraAnimationPlaying = false;
	}

	IEnumerator WaitBookAnimation(float waitTime_)
	{
		yield return new WaitForSeconds(waitTime_);
		isBookAnimationPlaying = false;
	}

	public void OnClick_BtnHome() 
	{
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}

	public void Push(AlbumPanel panel)
	{
		if (history.Count > 0)
		{
			history.Peek().gameObject.SetActive(false);
		}
		history.Push(panel);
		history.Peek().gameObject.SetActive(true);
		StartCoroutine(panel.Initialize());
	}

	void Pop()
	{
		// The old top is hidden before popping and the new top is shown after, so only one panel
		// stays active.
		history.Peek().gameObject.SetActive(false);
		history.Pop();
		history.Peek().gameObject.SetActive(true);

		// Re-enables the back button's collider, which callers can turn off through
		// setBtnBackEnabled.
		setBtnBackEnabled(true);
	}

	public void CloseBookEven()
	{
		Pop();
	}

	public void setBtnBackEnabled(bool enabled)
	{
		btn_Back.GetComponent<BoxCollider>().enabled = enabled;
	}
}
