/*
 * Language picker panel for the logo scene. Show turns on one button per entry of
 * LoginData.i18nBtns by index, stopping at the shorter of the two arrays, then repositions the
 * grid. Each language button stores the choice in Config and PlayerPrefs, reloads localization and
 * loads LogoScene again.
 */
using UnityEngine;

public class LogoLocalization : MonoBehaviour
{
    private static LogoLocalization Inst = null;
    [SerializeField]
    private UIPanel panel = null;
    public GameObject[] btns;
    public UIGrid grid;
    public static bool IsShowing
    {
        get
        {
            return Inst.panel.gameObject.activeSelf;
        }
    }

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        Inst = null;
    }

    public static void Show(bool visible)
    {
        var btnBools = LoginData.i18nBtns;
        // Needs LoadI18nBtnsRoutine to have filled i18nBtns. The btns array is matched to
        // Config.I18n members by position.
        for (int i = 0; i < btnBools.Length; i++)
        {
            if (i >= Inst.btns.Length) break;
            Inst.btns[i].gameObject.SetActive(btnBools[i]);
        }
        Inst.grid.Reposition();
        Inst.panel.gameObject.SetActive(visible);
    }

    public static void SetI18n(Config.I18n i18n)
    {
        Config.i18n = i18n;
        // Saved as the enum's integer value under the "i18n" key.
        PlayerPrefs.SetInt("i18n", (int)i18n);
        TeldatiaLocalization.Reload();

    }

    public void OnClick_ZhtwButton()
    {
        SetI18n(Config.I18n.zhtw);
        TeldatiaSceneManager.LoadScene("LogoScene");
    }
    public void OnClick_ZhcnButton()
    {
        SetI18n(Config.I18n.zhcn);
        TeldatiaSceneManager.LoadScene("LogoScene");
    }
    public void OnClick_EnusButton()
    {
        SetI18n(Config.I18n.enus);
        TeldatiaSceneManager.LoadScene("LogoScene");
    }

}
