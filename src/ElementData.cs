/*
 * An element's id, name and icon, with two linked element records.
 */
using UnityEngine;

public class ElementData
{
    public int id;
    public string elementName;
    public string iconAtlas;
    public string iconSprite;
    public ElementData elementAdvantage;
    public ElementData elementDisadvantage;
}
