/*
 * Fills a grid at Start with one icon cell per partner from the partner service. Existing grid
 * children are reused first, and the template cell is cloned for any extra partners. Each cell
 * gets the partner id, portrait, job icon, localized level text and a star row, and the grid is
 * repositioned once at the end.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class ChangeHeroIconUIControl : MonoBehaviour
{
    public UIGrid heroListGrid;
    public GameObject heroIconCellOriginal;

    // Use this for initialization
    void Start()
    {
        InitHeroIconList();
    }

    void InitHeroIconList()
    {
        Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
        List<Transform> childList = heroListGrid.GetChildList();

        for (int index = 0; index < partners.Length; index++)
        {
            HeroIcon_ListCell heroIcon = null;
            // Children are reused by position; children beyond the partner count are left as they
            // are.
            if (index < childList.Count)
            {
                heroIcon = childList[index].GetComponent<HeroIcon_ListCell>();
            }
            else
            {
                heroIcon = UnityEngine.Object.Instantiate(heroIconCellOriginal).GetComponent<HeroIcon_ListCell>();
                // Scale is reset after reparenting because setting transform.parent keeps the
                // world scale.
                heroIcon.transform.parent = heroListGrid.transform;
                heroIcon.transform.localScale = Vector3.one;
            }

            heroIcon.gameObject.SetActive(true);
            heroIcon.heroID = partners[index].id;
            GUIModule.SetTexture(heroIcon.heroIcon, partners[index].detail.icon);
            GUIModule.SetSprite(heroIcon.jobIcon, partners[index].detail.jobType.iconAtlas, partners[index].detail.jobIconSprite);
            heroIcon.heroLv.text = TeldatiaModuleManager.dataModule.GetGameText("ARENA_PARTNER_LV", new object[] { partners[index].lv.ToString() });
            for (int i = 0; i < heroIcon.starIcons.Count; i++)
            {
                // Stars are 1-based: with starRank 3 and five star icons, indexes 0 to 2 show and
                // 3 to 4 hide.
                if (i + 1 <= partners[index].starRank)
                {
                    heroIcon.starIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    heroIcon.starIcons[i].gameObject.SetActive(false);
                }
            }
        }
        heroListGrid.Reposition();
    }
}
