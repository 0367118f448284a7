using System;
using UnityEngine;

/// <summary>
/// Shows one character on a digit sprite. The sprite names of a digit atlas end in the character
/// code padded to three digits ('7' is "..._055"), so the last three characters of the current
/// sprite name are replaced; a space blanks the digit.
/// </summary>
public class ChangeNumber : MonoBehaviour
{
    private UISprite digitSprite;

    public void SetValueToObjs(char newValue)
    {
        if (digitSprite == null)
        {
            digitSprite = GetComponent<UISprite>();
            if (digitSprite == null)
            {
                return;
            }
        }

        if (newValue == ' ')
        {
            digitSprite.enabled = false;
            return;
        }

        digitSprite.enabled = true;
        string spriteName = digitSprite.spriteName;
        if (string.IsNullOrEmpty(spriteName) || spriteName.Length < 3)
        {
            return;
        }

        string replaceSpriteName = spriteName.Substring(0, spriteName.Length - 3) +
            Convert.ToByte(newValue).ToString().PadLeft(3, '0');
        if (replaceSpriteName != spriteName)
        {
            digitSprite.spriteName = replaceSpriteName;
        }
    }
}
