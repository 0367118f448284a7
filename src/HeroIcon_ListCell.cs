/*
 * References for a hero list cell: portrait, hero id, job icon, level and stars.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroIcon_ListCell : MonoBehaviour
{
    public UITexture heroIcon;
    public long heroID;
    public UISprite jobIcon;
    public UILabel heroLv;

    [SerializeField]
    public List<UISprite> starIcons;
}
