/*
 * Shows one member's share of damage and healing in a co-op battle result. SetContribution sets
 * the leader hint, partner icon and name, resets both bars to zero and stores the two percents.
 * DameageBarFill and HealBarFill then animate each bar up to its stored percent, so they have to
 * run after SetContribution.
 */
using System.Collections;
using UnityEngine;

public class SingleCobattleMemberContributionUI : MonoBehaviour
{
    [SerializeField] GameObject leaderHint;
    [SerializeField] UITexture partnerIcon;
    [SerializeField] UILabel playerNameText;
    [SerializeField] UILabel dameagePercentText;
    [SerializeField] UISlider dameageBar;
    [SerializeField] UILabel healPercentText;
    [SerializeField] UISlider healBar;

    int dameagePercent;
    int healPercent;

    public void SetContribution(bool isLeader, long partnerId, string playerName, int dameagePercent, int healPercent)
    {
        leaderHint.SetActive(isLeader);
        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerData.icon, (tex) => partnerIcon.mainTexture = tex));
        playerNameText.text = playerName;
        dameageBar.value = 0;
        healBar.value = 0;
        this.dameagePercent = dameagePercent;
        this.healPercent = healPercent;
    }

    //輸出量進度條數值補滿
    public IEnumerator DameageBarFill()
    {
        // The bar moves one twentieth of its target each frame, e.g. 60% gives a target of 0.6 and
        // a step of 0.03. The loop stops before passing the target and the last lines snap bar and
        // label to it. At 0% the step is 0 and the loop is skipped.
        float dameageBarValue = dameagePercent / 100.0f;
        float deltaDameageValue = dameageBarValue / 20;
        while (dameageBar.value + deltaDameageValue < dameageBarValue)
        {
            dameageBar.value += deltaDameageValue;
            dameagePercentText.text = (int)(dameageBar.value * dameagePercent) + "%";
            yield return 0;
        }
        dameageBar.value = dameageBarValue;
        dameagePercentText.text = dameagePercent + "%";
    }

    //回复量進度條数值補滿
    public IEnumerator HealBarFill()
    {
        // Same stepping as the damage bar, using the heal percent.
        float healBarValue = healPercent / 100.0f;
        float deltaHealValue = healBarValue / 20;
        while (healBar.value + deltaHealValue < healBarValue)
        {
            healBar.value += deltaHealValue;
            healPercentText.text = (int)(healBar.value * healPercent) + "%";
            yield return 0;
        }
        healBar.value = healBarValue;
        healPercentText.text = healPercent + "%";
    }
}
