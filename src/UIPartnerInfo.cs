/*
 * Shows a partner's name, level, stars, job name, job icon and portrait. The partner comes from
 * saveObj, either as a Partner object or as a long id looked up among the player's own partners.
 * Any other type, or an id with no match, clears the display. An editor context menu rebuilds
 * starList by finding child objects named from AutoSetStarName.
 */
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// 顯示蝶的資訊
/// </summary>
public class UIPartnerInfo : UIGetSaveData 
{
    [Tooltip("名字")]
    public UILabel partnerName;

    [Tooltip("頭像")]
    public UITexture partnerIcon;

	[Tooltip("職業名稱")]
	public UILabel JobName;

	[Tooltip("職業圖示")]
	public UISprite JobIcon;

    [Tooltip("等級")]
    public UILabel partnerLv;

    [Tooltip("星星")]
    public GameObject[] starList;
	
	[Tooltip("自動設定用星等名稱")]
	public string AutoSetStarName = "StarImg_{0:00}";

    /// <summary>
    /// Because the field is static, the cached module is shared by every instance of this class and
    /// its subclasses after the first lookup.
    /// </summary>
    protected static DataModule dataModuleCache = null;
    protected static DataModule dataModule
    {
        get
        {
            if (dataModuleCache == null)
            {
                dataModuleCache = TeldatiaModuleManager.dataModule;
            }

            return dataModuleCache;
        }
    }
    

    /// <summary>
    /// 設定名稱與星等
    /// </summary>
    /// <param name="name"></param>
    /// <param name="lv"></param>
    /// <param name="starValue">星等</param>
    public void SetNameAndStars(string name, int lv, int starValue)
    {
        GUIModule.SetupText(partnerName, name);
        // The level text is formatted directly here, unlike SetNameAndStar, which uses the
        // ARENA_PARTNER_LV game text.
        GUIModule.SetupText(partnerLv, string.Format("LV.{0}", lv));

		for (int i = 0; i < starList.Length; i++)
		{
			if (starList[i] != null)
			{
                starList[i].SetActive(i < starValue);
			}
		}
    }

    public override void ClearData()
    {
        GUIModule.SetupText(partnerName, string.Empty);
        GUIModule.SetupText(partnerLv, string.Empty);

		for (int i = 0; i < starList.Length; i++)
		{
			if (starList[i] != null)
			{
				starList[i].SetActive(false);
			}
		}

		GUIModule.SetupText(JobName, string.Empty);
		GUIModule.SetSprite(JobIcon, string.Empty, string.Empty);
        GUIModule.SetTexture(partnerIcon, string.Empty);
    }

    public override void UpdateData()
    {
        Partner partner = null;

        if (saveObj is Partner)
        {
            partner = (Partner)saveObj;
        }
        else if (saveObj is long)
        {
            partner = dataModule.partnerService.GetMyPartnerByID((long)saveObj);
        }

        if (partner == null)
        {
            ClearData();
            return;
        }
        
        SetNameAndStars(partner.detail.name, partner.lv, partner.starRank);

		GUIModule.SetupText(JobName, partner.detail.jobType.name);
		GUIModule.SetSprite(JobIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);
        GUIModule.SetTexture(partnerIcon, partner.detail.icon);
    }
	
	
	/// <summary>
	/// UI自動設定 競技場用
	/// </summary>
	[ContextMenu("競技場用自動設定星等物件")]
	public void UIAutoSetupInArena()
	{
		// A new array of the same length replaces the old one, so the slot count is kept but
		// previous assignments are dropped.
		starList = new GameObject[starList.Length];
		Transform[] children =
			gameObject.GetComponentsInChildren<Transform>(true);
		
		for ( int i = 0; i < starList.Length ; i++)
		{
			// Slot i looks for the name built from i+1, so with the default pattern slot 0 matches
			// StarImg_01. Inactive children are included in the search.
			Transform starTransform = children.FirstOrDefault(
									x => x.name == 
										string.Format(AutoSetStarName, i+1)
			);
			if ( starTransform == null)
			{
				TeldatiaDebug.LogError("Star not found..." + string.Format(AutoSetStarName, i+1));
				// A missing star leaves a null slot, which SetNameAndStars and ClearData skip.
				continue;
			}

			starList[i] = starTransform.gameObject;
		}
	}
}
