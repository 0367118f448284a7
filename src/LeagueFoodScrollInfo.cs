/*
 * Row showing a currency icon with before and after values for a feast change; both setters only
 * write to serialized NGUI widgets, and the icon comes from the TopAtlas atlas.
 */
using UnityEngine;

public class LeagueFoodScrollInfo : MonoBehaviour {
    [SerializeField]
    private UISprite CoinSprite;
    [SerializeField]
    private UILabel BeforeNumberText;
    [SerializeField]
    private UILabel AfterNumberText;
    public void setFoodChangeInfo(string i_BeforeNumber, string i_AfterNumber)
    {
        BeforeNumberText.text = i_BeforeNumber;
        AfterNumberText.text = i_AfterNumber;
    }
    public void setFoodIcon(string i_spriteName)
    {
        GUIModule.SetSprite(CoinSprite, "TopAtlas", i_spriteName);
    }
}
