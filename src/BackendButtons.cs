using UnityEngine;

// 遊戲內功能卡按鈕
public class BackendButtons : MonoBehaviour
{
    [SerializeField]
    private int index;
    void Start()
    {
        bool isOpen = GetOption(index);
        gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// The places in VersionInfo.btn the code reads by name. Bulletin (6), AccountBinding (8) and Invite (10)
    /// are the indices AccountInfoView and LogoView_Windows read; the web pages (placard) follow the
    /// bulletin's switch, the one web page the backend turns on and off.
    /// </summary>
    public enum ButtonEnum
    {
        Bulletin = 6,
        EnableWeb = 6,
        AccountBinding = 8,
        Invite = 10,
    }

    public static bool GetOption(ButtonEnum button)
    {
        return GetOption((int)button);
    }

    /// <summary>
    /// 是否開啟功能卡
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static bool GetOption(int index)
    {
        bool result = true;
        // Without version info every button stays visible.
        if(LoginData.versionInfo == null) return result;

        bool[] data = LoginData.versionInfo.btn;
        // An index outside the server array, including a negative one, also defaults to open.
        if(data != null && index > -1 && index < data.Length)
        {
            result = data[index];
        }

        return result;
    }
}
