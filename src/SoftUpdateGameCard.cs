/*
 * One card of the matching game: it holds a pair value and shows its hero icon under a back image.
 * While its collider is on, it forwards clicks to SoftUpdateGame.
 */
using UnityEngine;

public class SoftUpdateGameCard : MonoBehaviour
{
    public UISprite icon;
    public GameObject lightImg;
    public GameObject backImg;

    /// <summary>
    /// The game switches this on and off to control when the card can be clicked.
    /// </summary>
    public BoxCollider collider;
    public int index;

    /// <summary>
    /// Called by NGUI on click, which happens only while the collider is enabled.
    /// </summary>
    void OnClick()
    {
        SoftUpdateGame.inst.OnClick(this);
    }

    public void SetIndex(int _index)
    {
        index = _index;
        SetIcon(_index);
    }

    public void SetIcon(int _index)
    {
        var spriteName = string.Empty;
        // Values outside 1 to 8 leave the sprite name empty.
        switch (_index)
        {
            case 1: spriteName = "ImgHeroIcon_001"; break;
            case 2: spriteName = "ImgHeroIcon_002"; break;
            case 3: spriteName = "ImgHeroIcon_003"; break;
            case 4: spriteName = "ImgHeroIcon_008"; break;
            case 5: spriteName = "ImgHeroIcon_016"; break;
            case 6: spriteName = "ImgHeroIcon_019"; break;
            case 7: spriteName = "ImgHeroIcon_020"; break;
            case 8: spriteName = "ImgHeroIcon_028"; break;
        }
        icon.spriteName = spriteName;
    }

    public void ShowValue(bool ishow)
    {
        // Showing the value only hides the back image; the icon stays set.
        backImg.SetActive(!ishow);
    }

    public void ShowLight(bool ishow)
    {
        lightImg.SetActive(ishow);
    }

    public void OpenCollider(bool iOpen)
    {
        collider.enabled = iOpen;
    }

    #region 設定卡牌 Editor

    [ContextMenu("自動設定卡牌資料")]
    public void SetCardArray()
    {
        icon = GetComponent<UISprite>();
        collider = GetComponent<BoxCollider>();
        collider.enabled = false;

        lightImg = gameObject.FindInChildrenTrue("LightImg");
        backImg = gameObject.FindInChildrenTrue("BackImg");
        backImg.SetActive(true);
    }

    #endregion
}
