/*
 * Shows a partner's icon, level, job sprite and star rank, or a default icon with the other parts
 * hidden when no partner is given. Textures load asynchronously through the asset module and are
 * applied in a callback that also resets the UV rect to the full texture. CleanData returns the
 * display to the default icon with level, job and stars cleared or hidden.
 */
using UnityEngine;
using Packet;

public class FriendSingleIcon : MonoBehaviour {
    [SerializeField] UITexture parterIcon;
    [SerializeField] UILabel parterLv;
    [SerializeField] UISprite parterJob;
    [SerializeField] GameObject starObject;
    [SerializeField] GameObject[] parterStar;

    private string textureName;

    public void SetIcon(Packet.Partner parterInfo)
    {
        parterLv.gameObject.SetActive(parterInfo != null);
        parterJob.gameObject.SetActive(parterInfo != null);
        starObject.gameObject.SetActive(parterInfo != null);
        
        if (parterIcon != null)
        {
            // A null partner loads the default icon texture.
            textureName = (parterInfo != null) ? parterInfo.detail.icon : "ImgHeroIcon_000";
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName,
                (tex) =>
                {
                    parterIcon.mainTexture = tex;
                    parterIcon.uvRect = new Rect(Vector2.zero, Vector2.one);
                }));
        }
        if(parterLv!= null && parterInfo!=null)
        {
            parterLv.text = "Lv: " + parterInfo.lv;
        }
        if(starObject != null && parterInfo!=null)
        {
            for (int i = 0; i < parterStar.Length; i++)
            {
                // Stars below the rank are shown; e.g. rank 3 with five star objects activates
                // indices 0 to 2 and hides 3 and 4.
                parterStar[i].SetActive(i < parterInfo.starRank);
            }
        }

        if (parterJob != null && parterInfo!=null)
        {
            parterJob.spriteName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(parterInfo.id).jobIconSprite;
        }
    }

    public void CleanData()
    {
        textureName = string.Empty;
        // The load runs as a coroutine on ViewManager's instance rather than this object, and the
        // callback checks parterIcon in case it is gone when the texture arrives.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>("ImgHeroIcon_000",
              (tex) =>
              {
                  if (parterIcon != null)
                  {
                      parterIcon.mainTexture = tex;
                      parterIcon.uvRect = new Rect(Vector2.zero, Vector2.one);
                  }
              }));

        parterLv.text = string.Empty;
        parterJob.gameObject.SetActive(false);
        starObject.SetActive(false);
    }
}
