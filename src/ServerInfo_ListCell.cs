/*
 * One row of the server list, showing title, status text and rank. It keeps its ServerInfo so
 * LoginView.OnClickCell can read it.
 */
using UnityEngine;

/// <summary>
/// ServerInfo之伺服器清單類別
/// </summary>
public class ServerInfo_ListCell : MonoBehaviour
{
    public ServerInfo serverInfo { get; private set; }

    public UILabel label;

    public UILabel rankNumber;

    public UILabel statusText;

    public UISprite cellBg;
    
    void Start ()
    {
    }

    public void SetData(ServerInfo serverInfo)
    {
        this.serverInfo = serverInfo;
        label.text = serverInfo.title;
        statusText.text = serverInfo.status_text;
        rankNumber.text = serverInfo.rank.ToString();
        // 維修中? 則反灰
        cellBg.color = serverInfo.maintaining && LoginData.isNotCheck == false ? Color.gray : Color.white;
    }
}
