using UnityEngine;

/// <summary>
/// Tap handler for home buildings that swaps the title sprite to its pressed variant on finger
/// down.
/// </summary>
public class HomepageBuildingTapEvent : FingerTapEvent
{
    /// <summary>
    /// 被按下的item，Drag會使用，以及使否有動態底圖
    /// </summary>
    private UISprite TitleSprite;

    /// <summary>
    /// Down Sprite Name
    /// </summary>
    private string downSpriteName;

    /// <summary>
    /// Up Sprite Name
    /// </summary>
    private string upSpriteName;

    /// <summary>
    /// 設置FingerDownSprite
    /// </summary>
    /// <param name="downSprite">按下去後要切換圖片的Sprite</param>
    public void SetupFingerDownSprite(UISprite downSprite)
    {
        TitleSprite = downSprite;
        upSpriteName = downSprite.spriteName;
        // The pressed sprite must exist in the atlas as the normal name plus "Active".
        downSpriteName = downSprite.spriteName + "Active";
    }

    /// <summary>
    /// 點擊的物件，用來判斷Drag與Click的物件，鍵進去的時候將此值設為""
    /// </summary>
    public static string clickName = string.Empty;

    /// <summary>
    /// 點擊時觸發
    /// </summary>
    /// <param name="gesture"></param>
    void OnTap(TapGesture gesture)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
        if (onObjectClick.Count > 0)
        {
            EventDelegate.Execute(onObjectClick);
        }
    }

    /// <summary>
    /// 當玩家Finger Up 時觸發
    /// </summary>
    /// <param name="e"></param>
    void OnFingerUp(FingerUpEvent e)
    {
        if (clickName != gameObject.name) 
            return;
    }

    void SetSpriteToDefault()
    {
        if (TitleSprite == null)
            return;

        GUIModule.SetSprite(TitleSprite, upSpriteName);
    }

    /// <summary>
    /// 當玩家Finger Down 時觸發
    /// </summary>
    /// <param name="e"></param>
    void OnFingerDown(FingerDownEvent e)
    {
        if (TitleSprite == null)
            return;

        // Shared static across all instances, so it records only the most recently pressed
        // building.
        clickName = gameObject.name;
        GUIModule.SetSprite(TitleSprite, downSpriteName);
    }

    void OnFingerHover(FingerHoverEvent e)
    {
        // Entering does nothing; only hover exit restores the normal sprite.
        if (e.Phase == FingerHoverPhase.Enter)
        {
        }
        else if (e.Phase == FingerHoverPhase.Exit)
        {
            SetSpriteToDefault();
        }
    }
}
