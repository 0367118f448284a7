/*
 * Presents one drawn partner: it activates the panel, writes the name, job icon and a "new"
 * marker, then reveals star sprites one by one with a sound and a short pause between them. The
 * touch tip starts hidden, and OpenTouchTip shows it later on request. A missing partner or detail
 * closes the panel instead.
 */
using UnityEngine;
using System.Collections;
using Packet;

public class KachaPartnerResult : MonoBehaviour
{
    private const float STAR_DELAY_TIME = 0.5f;

    [SerializeField]
    private UIGrid starGrid;
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private UILabel charNameText;
    [SerializeField]
    private UISprite jobIcon;
    [SerializeField]
    private UISprite newIcon;
    [SerializeField]
    private UILabel touchTipText;

    public void ShowPartner(Partner partner, bool isNew)
    {
        if(partner == null || partner.detail == null)
        {
            Close();
            TeldatiaDebug.LogWarning("KachaPartnerResult.ShowPartner()：partner 或 partner.detail = null！");
            return;
        }

        // The object is activated before StartCoroutine, because Unity cannot start a coroutine on
        // an inactive object.
        gameObject.SetActive(true);
        charNameText.text = partner.detail.name;

        StartCoroutine(ShowStar(partner));

        TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);
        newIcon.enabled = isNew;

        touchTipText.enabled = false;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OpenTouchTip()
    {
        touchTipText.enabled = true;
    }

    /// <summary>
    /// Hides every star, then lights one per starRank, playing the sound, repositioning the grid
    /// and pausing 0.5 s each. A starRank of 3 lights three stars over about 1.5 s; ranks above the
    /// array length stop at the last star.
    /// </summary>
    private IEnumerator ShowStar(Partner partner)
    {
        // 先關掉所有星等
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        // 由小到大顯示
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < partner.starRank)
            {
                // 播放顯示星等音效
                TeldatiaModuleManager.audioMoule.PlaySE("se_kacha_star");

                stars[i].SetActive(true);
                starGrid.Reposition();
                yield return new WaitForSeconds(STAR_DELAY_TIME);
            }

        }
    }
}
