/*
 * Shows a team member's icon and job sprite by partner id, and tints both grey when
 * SetPartnerColor gets false.
 */
using UnityEngine;

public class LeagueBattlePVPTeamMemberUI : MonoBehaviour
{
    public UITexture partnerIcon;
    public UISprite partnerJobIcon;

    public void SetPartner(long partnerId)
    {
        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
        if (partnerData == null)
        {
            // An unknown id clears both the texture and the sprite name, so the slot shows empty.
            this.partnerIcon.mainTexture = null;
            this.partnerJobIcon.spriteName = string.Empty;
        }
        else
        {
            // The icon loads on the ViewManager.Inst coroutine and arrives through the callback.
            // The job sprite is set immediately.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerData.icon, delegate(Texture2D texture)
            {
                this.partnerIcon.mainTexture = texture;
            }));
            this.partnerJobIcon.spriteName = partnerData.jobIconSprite;
        }
    }

    public void SetPartnerColor(bool result)
    {
        if (result)
        {
            this.partnerIcon.color = UnityEngine.Color.white;
            this.partnerJobIcon.color = UnityEngine.Color.white;
        }
        else 
        {
            this.partnerIcon.color = UnityEngine.Color.gray;
            this.partnerJobIcon.color =UnityEngine.Color.gray;
        }
    }
}
