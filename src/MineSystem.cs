/*
 * Switches the mine screen between a menu and four panes. Static ChangePageTo methods act on the
 * instance stored in inst. Each one calls SetMinePage, which activates only the object for the
 * chosen page and updates the diary button, and then sets up the target pane with SetMine, or with
 * SetTeam for a mine and location. The guard and explore button handlers go through the same
 * static methods. The diary button first loads diary data through the mine service and then opens
 * the diary window.
 */
using System.Collections;
using UnityEngine;

public class MineSystem : MonoBehaviour
{
    /// <summary>
    /// Each value maps to one GameObject that SetMinePage switches on or off.
    /// </summary>
    public enum MinePage
    {
        Menu,
        MineGuardPane,
        MineExplorePane,
        MineGuardTeamPane,
        MineExploreTeamPane
    }

    /// <summary>
    /// The mine screen that woke last; every static call is a no-op until one has.
    /// </summary>
    private static MineSystem inst;

    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private MineGuardPane mineGuardPane;

    [SerializeField]
    private MineExplorePane mineExplorePane;

    [SerializeField]
    private MineGuardTeamPane mineGuardTeamPane;

    [SerializeField]
    private MineExploreTeamPane mineExploreTeamPane;

    [SerializeField]
    private GameObject mineDiaryButton;

    /// <summary>
    /// Defaults to Menu, the first enum value, until a page change; Awake leaves it and the
    /// objects' active states unchanged.
    /// </summary>
    private MineSystem.MinePage minePage;

    private void Awake()
    {
        MineSystem.inst = this;
    }

    public static MineSystem.MinePage GetMinePage()
    {
        if (MineSystem.inst == null)
        {
            // With no instance, callers are told the screen is on the menu.
            return MineSystem.MinePage.Menu;
        }
        return MineSystem.inst.minePage;
    }

    public static void ChangePageToMenu()
    {
        if (MineSystem.inst == null)
        {
            return;
        }
        MineSystem.inst.SetMinePage(MineSystem.MinePage.Menu);
    }

    public static void ChangePageToGuardPane()
    {
        if (MineSystem.inst == null)
        {
            return;
        }
        MineSystem.inst.SetMinePage(MineSystem.MinePage.MineGuardPane);
        // SetMinePage runs first, so the pane is already active when SetMine is called on it; the
        // same order is used for the team panes.
        MineSystem.inst.mineGuardPane.SetMine();
    }

    public static void ChangePageToExplorePane()
    {
        if (MineSystem.inst == null)
        {
            return;
        }
        MineSystem.inst.SetMinePage(MineSystem.MinePage.MineExplorePane);
        MineSystem.inst.mineExplorePane.SetMine();
    }

    public static void ChangePageToGuardTeamPane(Packet.Mine mine, int locate)
    {
        if (MineSystem.inst == null)
        {
            return;
        }
        MineSystem.inst.SetMinePage(MineSystem.MinePage.MineGuardTeamPane);
        MineSystem.inst.mineGuardTeamPane.SetTeam(mine, locate);
    }

    public static void ChangePageToExploreTeamPane(Packet.Mine mine, int locate)
    {
        if (MineSystem.inst == null)
        {
            return;
        }
        MineSystem.inst.SetMinePage(MineSystem.MinePage.MineExploreTeamPane);
        MineSystem.inst.mineExploreTeamPane.SetTeam(mine, locate);
    }

    private void SetMinePage(MineSystem.MinePage _minePage)
    {
        this.minePage = _minePage;
        // Exactly one of the five page objects ends up active.
        this.menu.SetActive(this.minePage == MineSystem.MinePage.Menu);
        this.mineGuardPane.gameObject.SetActive(this.minePage == MineSystem.MinePage.MineGuardPane);
        this.mineExplorePane.gameObject.SetActive(this.minePage == MineSystem.MinePage.MineExplorePane);
        this.mineGuardTeamPane.gameObject.SetActive(this.minePage == MineSystem.MinePage.MineGuardTeamPane);
        this.mineExploreTeamPane.gameObject.SetActive(this.minePage == MineSystem.MinePage.MineExploreTeamPane);
        this.SetDiaryButton();
    }

    private void SetDiaryButton()
    {
        switch (this.minePage)
        {
            // The diary button stays visible on the menu and the two top-level panes, and is
            // hidden on both team panes.
            case MineSystem.MinePage.Menu:
            case MineSystem.MinePage.MineGuardPane:
            case MineSystem.MinePage.MineExplorePane:
                this.mineDiaryButton.SetActive(true);
                return;
        }
        this.mineDiaryButton.SetActive(false);
    }

    public void OnClick_GuardButton()
    {
        MineSystem.ChangePageToGuardPane();
    }

    public void OnClick_ExploreButton()
    {
        MineSystem.ChangePageToExplorePane();
    }

    public void OnClick_DiaryButton()
    {
        base.StartCoroutine(this.StartOpenMineDiaryWindow());
    }

    private IEnumerator StartOpenMineDiaryWindow()
    {
        IMineService mineService = TeldatiaModuleManager.dataModule.mineService;
        // The window opens only after the GetDiaryData coroutine has completed.
        yield return base.StartCoroutine(mineService.GetDiaryData());
        MineDiaryWindow.OpenByResources();
        yield break;
    }
}
