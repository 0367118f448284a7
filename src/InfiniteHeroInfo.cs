using UnityEngine;

/// <summary>
/// Scroll list row of the stage info's recommended partners: one partner's icon, name and stars.
/// </summary>
public class InfiniteHeroInfo : ScrollItem
{
    [Tooltip("頭像")]
    public UITexture HeroIcon;

    [Tooltip("名字")]
    public UILabel HeroName;

    [Tooltip("星等")]
    public GameObject[] HeroStars;

    protected override void Show(object partnerData)
    {
        var info = (PartnerData)partnerData;
        GUIModule.SetTexture(HeroIcon, info.icon);
        GUIModule.SetupText(HeroName, info.name);
        for (int i = 0; i < HeroStars.Length; i++)
        {
            if (HeroStars[i] != null)
                HeroStars[i].SetActive(i < info.initialRank);
        }
    }
}
