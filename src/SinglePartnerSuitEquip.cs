/*
 * Shows one part of a suit as the icon of the given suit piece. Its mask is hidden only when the
 * partner wears a piece for the same part whose first suit entry has the same group.
 */
using UnityEngine;

/*======================================================================================
 * DATE : 2016/10/07
 * PARAM : 單一搭配套裝部位顯示
 *======================================================================================*/
public class SinglePartnerSuitEquip : MonoBehaviour
{
    [SerializeField] private UITexture equipIcon;    // 搭配欄位icon
    [SerializeField] private UISprite mask;
    [SerializeField] private int partIndex = -1;    // 設定搭配欄位部位編號
    public int PART_INDEX { get { return partIndex; } }

    /// <summary>
    /// Sets the partner suit equip.
    /// </summary>
    /// <param name="partner_">Partner.</param>
    /// <param name="equipData_">Equip data.</param>
    public void SetPartnerSuitEquip(Packet.Partner partner_, ItemData equipData_)
    {
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(equipData_.spriteName,
               tex_ =>
               {
                   // The texture is applied whenever it loads, which can be after the mask state
                   // below has already been set.
                   if (tex_ != null)
                       equipIcon.mainTexture = tex_;
               }));

        for (int i = 0; i < partner_.equipmentSids.Count; i++)
        {
            // Sids of zero or below are skipped before the lookup.
            if (partner_.equipmentSids[i] <= 0)
                continue;

            var myEquip = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(partner_.equipmentSids[i]);
            var data = TeldatiaModuleManager.dataModule.equipService.GetEquipData(myEquip.equipId);
            if (data != null && data.equipPart == equipData_.equipPart)
            {
                // If either the worn piece or the given piece has no suit entries, they cannot
                // match and the search moves on.
                if (data.suit == null || data.suit.Length <= 0 || equipData_.suit == null || equipData_.suit.Length <= 0)
                    continue;

                if (data.suit[0].group == equipData_.suit[0].group)
                {
                    mask.enabled = false;
                    return;
                }
            }
        }

        // No matching worn piece was found, so the part shows as missing.
        mask.enabled = true;
    }

    public void ClearPartnerSuitEquip()
    {
        equipIcon.mainTexture = null;
        mask.enabled = true;
    }
}
