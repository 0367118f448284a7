/*
 * Displays one Trial Tower partner, taken from saveObj as a Packet.Partner. It shows the name,
 * level, star count, job name and icon, and an HP bar. UpdateData fills the fields, or clears them
 * when no partner is set. The HP bar shows the partner's remaining defend HP as a fraction of the
 * total HP that partnerService computes from the enemy's equipment and bonuses in trialService.
 * SetupNameAndBloodPosition makes the "Title" child follow one 3D target and the "LV" child follow
 * another, using the two cameras it is given.
 */
using UnityEngine;

public class TrialTowerCharacterInfo : UIGetSaveData
{
    [Tooltip("名字")]
    public UILabel partnerName;
    [Tooltip("職業名稱")]
    public UILabel JobName;
    [Tooltip("職業圖示")]
    public UISprite JobIcon;
    [Tooltip("等級")]
    public UILabel partnerLv;
    [Tooltip("星星")]
    public GameObject[] starList;
    [Tooltip("血條控制")]
    public UISprite HpBar;

    public void SetNameAndStars(string name, int lv, int starValue)
    {
        GUIModule.SetupText(partnerName, name);
        GUIModule.SetupText(partnerLv, string.Format("LV.{0}", lv));
        // Shows the first starValue stars and hides the rest; for example, starValue 3 with five
        // entries shows stars 0 to 2. Null entries are skipped.
        for (int i = 0; i < starList.Length; i++)
        {
            if (starList[i] != null)
                starList[i].SetActive(i < starValue);
        }
    }

    public override void ClearData()
    {
        GUIModule.SetupText(partnerName, string.Empty);
        GUIModule.SetupText(partnerLv, string.Empty);
        for (int i = 0; i < starList.Length; i++)
        {
            if (starList[i] != null)
                starList[i].SetActive(false);
        }
        GUIModule.SetupText(JobName, string.Empty);
        GUIModule.SetSprite(JobIcon, string.Empty, string.Empty);
        // Hides the whole HP bar by turning off its parent object; UpdateData turns it back on.
        HpBar.transform.parent.gameObject.SetActive(false);
    }

    public override void UpdateData()
    {
        Packet.Partner charData = (Packet.Partner)saveObj;
        if (charData == null)
        {
            ClearData();
            return;
        }
        SetNameAndStars(charData.detail.name, charData.lv, charData.starRank);
        GUIModule.SetupText(JobName, charData.detail.jobType.name);
        GUIModule.SetSprite(JobIcon, charData.detail.jobType.iconAtlas, charData.detail.jobIconSprite);

        ITrialTowerService trialService = TeldatiaModuleManager.dataModule.trialService;
        // HP_2 is the partner's current defending HP and HP_3 is the total HP computed from the
        // enemy's gear and bonuses.
        int HP_2 = TeldatiaModuleManager.dataModule.trialService.GetDefendPartnerHP(charData.id);
        int HP_3 = (int)TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility
            (charData, trialService.EnemyEquips, trialService.EnemyTreasures, trialService.EnemyHolyTreasures, trialService.EnemyStarSum, trialService.EnemyLeagueResearchList).hp;

        HpBar.transform.parent.gameObject.SetActive(true);
        // The cast to float avoids integer division; for example, 300 of 1200 HP gives a fill of
        // 0.25.
        HpBar.fillAmount = (float)HP_2 / HP_3;
    }

    public void SetupNameAndBloodPosition(Camera two, Camera three, GameObject targetUp, GameObject targetDown)
    {
        // The Title label follows targetUp and the LV label follows targetDown. FindChild is
        // dereferenced directly, so both children must exist.
        var titleObj = transform.FindChild("Title").GetComponent<TwoDLockThreeDPos>();
        if (titleObj != null)
        {
            titleObj.twoCamera = two;
            titleObj.threeCamera = three;
            titleObj.threeTarget = targetUp;
        }
        var lvObj = transform.FindChild("LV").GetComponent<TwoDLockThreeDPos>();
        if (lvObj != null)
        {
            lvObj.twoCamera = two;
            lvObj.threeCamera = three;
            lvObj.threeTarget = targetDown;
        }
    }
}
