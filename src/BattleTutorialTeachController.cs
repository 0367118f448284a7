/*
 * Wires a paged tutorial panel. In Start every child UIButton named "BtnClose" closes the panel,
 * and the two arrows page through MovePageController, whose move callback shows each arrow only
 * when a previous or next page exists. SetupPage(CommonBattleInfo) detaches the "Attack", "Drag"
 * and "Skill" children of the soldier page in the tutorial battle type, then hides every page. The
 * private SetupPage(GameObject[]) loads a set of pages into the controller. The stage manager is
 * fetched from StageManager.instance on first need.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleTutorialTeachController : MonoBehaviour {

    public GameObject UIPage;
    public GameObject MovePage;
    public GameObject SoldierPage;
    public GameObject MagicanPage;
    public GameObject ArcherPage;
    private GameObject FirstPage;
    private GameObject SecondPage;
    private GameObject ThirdPage;

    public MovePageController pageController;

    [Tooltip("上一頁按鈕")]
    public GameObject PreArrow;
    [Tooltip("下一頁按鈕")]
    public GameObject NextArrow;

    public CommonBattleInfo commonBattleInfo;

    private BattleTutorialStageManager stageManager;

    private string CloseButtonName = "BtnClose";
    private string SoldierFirstName = "Attack";
    private string SoldierSecondName = "Drag";
    private string SoldierThirdName = "Skill";

	// Use this for initialization
	void Start () { 

        // Passing true includes inactive children, so close buttons on hidden pages are wired too.
        IEnumerable<UIButton> closeButtons = GetComponentsInChildren<UIButton>(true).Where(x => x.name == CloseButtonName);
        foreach (UIButton closeBtn in closeButtons)
        {
            AddClickEvent(closeBtn, OnCloseClick);
        }

        AddClickEvent(PreArrow.GetComponent<UIButton>(), pageController.OnPrevClick);
        AddClickEvent(NextArrow.GetComponent<UIButton>(), pageController.OnNextClick);

        pageController.onMoveFinishedCallback = OnMovePageFinished;
    }

    // Update is called once per frame
	void Update () {
	
	}

    public void SetupPage(CommonBattleInfo cbi)
    {
        commonBattleInfo = cbi;

        System.Action<GameObject> findPage = delegate(GameObject TypeObject)
        {
            // Each child is moved to the soldier page's parent, which makes it a sibling that can
            // be shown or hidden without the soldier page being active.
            FirstPage = TypeObject.transform.FindChild(SoldierFirstName).gameObject;
            FirstPage.transform.parent = TypeObject.transform.parent;

            SecondPage = TypeObject.transform.FindChild(SoldierSecondName).gameObject;
            SecondPage.transform.parent = TypeObject.transform.parent;

            ThirdPage = TypeObject.transform.FindChild(SoldierThirdName).gameObject;
            ThirdPage.transform.parent = TypeObject.transform.parent;
        };

        // FirstPage, SecondPage and ThirdPage are set only for the tutorial battle type; for any
        // other type they stay null and are skipped below.
        if (commonBattleInfo.commonBattleType == CommonBattleType.BattleTutorial)
        {
            findPage(SoldierPage);
        }

        UIPage.SetActive(false);
        MovePage.SetActive(false);
        if (FirstPage != null) FirstPage.SetActive(false);
        if (SecondPage != null) SecondPage.SetActive(false);
        if (ThirdPage != null) ThirdPage.SetActive(false);
    }

    private void SetupPage(GameObject[] pages) {
        // Old pages are removed first, so the controller holds only the pages passed in.
        pageController.RemoveAllObject();

        foreach (var page in pages) {
            page.SetActive(true);
            pageController.AddGameObject(page);
        }

        // pages must hold at least one page, since the first one is indexed for centring.
        pageController.uiCenterOnChild.CenterOn(pages[0].transform);
        UIGrid grid = pageController.GetComponent<UIGrid>();
        // The grid is laid out again after the pages have been activated and added.
        grid.Reposition();
    }

    public void OnCloseClick(){
        if (stageManager == null) {
            stageManager = (BattleTutorialStageManager)StageManager.instance;
        }

        // The pager goes back to the first page before the panel is hidden, so it opens on page 0
        // next time.
        pageController.MoveToIndex(0);
        this.gameObject.SetActive(false);
    }

    private void AddClickEvent(UIButton button, EventDelegate.Callback action) {
        if (button != null) {
            // Existing handlers are cleared, so the button fires only the given action; a null
            // button is skipped.
            button.onClick.Clear();

            EventDelegate.Add(button.onClick, action);
        }
    }

    public void ShowPage() {
        if (stageManager == null)
        {
            stageManager = (BattleTutorialStageManager)StageManager.instance;
        }
        ShowPage(stageManager.tutorialEvent.Now);
    }

    public void ShowPage(BattleTutorialProcess.tutorialStage stage) {
    }

    public void OnMovePageFinished(int index, GameObject currentObj) {
        // Called after each page move; the arrows follow whether a move back or forward is still
        // possible.
        PreArrow.SetActive(pageController.CanPrevClick());
        NextArrow.SetActive(pageController.CanNextClick());
    }
}
