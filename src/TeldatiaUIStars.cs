using UnityEngine;

/// <summary>
/// Row of star sprites showing a star rank. setActive shows as many stars as the rank;
/// switchStarSprite shows the maximum number of stars, the reached ones lit and the others dark.
/// </summary>
public class TeldatiaUIStars : MonoBehaviour
{
    public enum StarShowTypeEnum
    {
        setActive,
        switchStarSprite,
    }

    [Tooltip("星星")]
    [SerializeField]
    private UISprite[] stars;

    [SerializeField]
    private string activeSpriteName = "ImgClearingStarActive";

    [SerializeField]
    private string normalSpriteName = "ImgClearingStarNormal";

    private int shownStars;

    /// <summary>
    /// The number of stars shown (setActive mode: that many stars, the others hidden).
    /// </summary>
    public int value
    {
        get { return shownStars; }
        set { SetStarIconShow(StarShowTypeEnum.setActive, (stars == null) ? value : stars.Length, value); }
    }

    /// <summary>
    /// Shows starRank stars out of maxStar in the given way.
    /// </summary>
    public void SetStarIconShow(StarShowTypeEnum showType, int maxStar, int starRank)
    {
        if (stars == null)
        {
            return;
        }

        gameObject.SetActive(true);
        shownStars = starRank;

        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] == null)
            {
                continue;
            }

            switch (showType)
            {
                case StarShowTypeEnum.setActive:
                    stars[i].spriteName = activeSpriteName;
                    stars[i].gameObject.SetActive(i < starRank);
                    break;

                case StarShowTypeEnum.switchStarSprite:
                    stars[i].gameObject.SetActive(i < maxStar);
                    stars[i].spriteName = (i < starRank) ? activeSpriteName : normalSpriteName;
                    break;
            }
        }
    }

    /// <summary>
    /// Hides every star.
    /// </summary>
    public void CloseStarIcon()
    {
        shownStars = 0;
        if (stars == null)
        {
            return;
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Tints every star, e.g. grey for a partner that cannot be chosen.
    /// </summary>
    public void SetStarColor(Color color)
    {
        if (stars == null)
        {
            return;
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                stars[i].color = color;
            }
        }
    }
}
