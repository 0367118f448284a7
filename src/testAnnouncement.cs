/*
 * Downloads a JSON array of announcements from Config.AnnouncementURL on Start and on button
 * click, then shows in infoText the content of the first entry matching the platform and type
 * chosen in two popup lists. The array is kept, so popup changes re-filter without downloading
 * again.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Linq;

public class testAnnouncement : MonoBehaviour 
{
    public UILabel infoText;

    private Announcement[] announcementArray;

    public UIPopupList platformPopup;
    public UIPopupList typePopup;

	void Start() 
    {
	    StartCoroutine(Download());	
	}
	
    IEnumerator Download()
    {
        WWW www = new WWW(Config.AnnouncementURL);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("無法下載:" + Config.AnnouncementURL);
            yield break;
        }

        announcementArray = JsonConvert.DeserializeObject<Announcement[]>(www.text);
        DisplayAnnouncement();
    }

    void DisplayAnnouncement() 
    {
        // Null until a download succeeds; popup changes before then do nothing.
        if (announcementArray == null)
            return; 
        
        // Each popup's selected position is cast to its enum, so list order must match enum order.
        int index = platformPopup.items.IndexOf(platformPopup.value);
        int typeIndex = typePopup.items.IndexOf(typePopup.value);
        VersionInfo.Platform platform = (VersionInfo.Platform)index;
        VersionInfo.Type type = (VersionInfo.Type)typeIndex;

        Announcement announcement = announcementArray.FirstOrDefault(x => x.platform == platform && x.type == type);

        if (announcement == null)
            infoText.text = "不存在資料";
        else
            infoText.text = announcement.content;
    }

    public void OnClick_DownloadButton()
    {
        StartCoroutine(Download());
    }

    public void OnPoplistValueChanged() 
    {
        DisplayAnnouncement();
    }
}
