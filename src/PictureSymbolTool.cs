/*
 * Draws a piece of text as a row of sprites, one per character, each looked up in an atlas by a
 * name built from a prefix and the character's three-digit code. SetByValue stores the number in
 * Value and passes its decimal text to SetByText. The sprite list is built lazily and kept between
 * calls, so a shorter text hides the extra sprites instead of destroying them. The first sprite's
 * position depends on the horizontal part of the pivot, and each later sprite moves right by
 * space.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictureSymbolTool : MonoBehaviour
{
    private const int depth = 100;
    public int Value{
        get;
        private set;
    }
    public UIAtlas atlas;
    private List<UISprite> sprites = null;

    public void SetByValue(string prefix,long value,Vector2 size,UIAtlas _atlas, UIWidget.Pivot pivot,float space,int depth = 100)
    {
        Value = (int)value;
        SetByText(prefix, value.ToString(), size, _atlas, pivot, space,depth);
    }

    public void SetByText(string prefix,string text, Vector2 size, UIAtlas _atlas, UIWidget.Pivot pivot, float space,int depth = 100)
    {
        var chars = text.ToCharArray();
        byte[] charCodes = new byte[chars.Length];
        for (int i =0; i < chars.Length; i++ )
        {
            // Convert.ToByte throws OverflowException for a character whose code is above 255, so
            // the text must use single-byte characters; for example, '7' becomes 55.
            charCodes[i] = System.Convert.ToByte(chars[i]);
            if (sprites == null)
            {
                sprites = new List<UISprite>();
            }
            // Sprites left from an earlier, longer text are reused. Only missing slots get a new
            // child, and it is created inactive so it stays hidden until the layout loop sets it
            // up.
            if (i < sprites.Count)
            {
                continue;
            }
            var sprite = NGUITools.AddChild<UISprite>(gameObject);
            sprite.gameObject.SetActive(false);

            sprites.Add(sprite);
        }

        Vector3 tPos = Vector3.zero;
        var spritePivot = UIWidget.Pivot.Center;
        switch (pivot)
        {
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Left:
            case UIWidget.Pivot.BottomLeft:
                tPos = Vector3.zero;
                spritePivot = UIWidget.Pivot.Left;
                break;

            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.Center:
            case UIWidget.Pivot.Bottom:
                // This centers the row on x = 0. With 3 characters, space 20 and size.x 30, the
                // start is -(2*20+30)/2 + 15 = -20, so the sprites sit at -20, 0 and 20.
                tPos = new Vector3(-((charCodes.Length - 1) * space + size.x) / 2 + size.x / 2, 0, 0);
                spritePivot = UIWidget.Pivot.Center;
                break;

            case UIWidget.Pivot.TopRight:
            case UIWidget.Pivot.Right:
            case UIWidget.Pivot.BottomRight:
                // With a right pivot, the last sprite ends at x = 0. For example, 3 characters
                // with space 20 start at -40.
                tPos = new Vector3(-(charCodes.Length - 1) * space, 0, 0);
                spritePivot = UIWidget.Pivot.Right;
                break;
        }
        Vector3 pos = tPos;
        for (int i = 0; i < sprites.Count; i++)
        {
            if (i < charCodes.Length)
            {
                sprites[i].atlas = _atlas;
                // The character code is padded to three digits, so prefix "n" with '5' (code 53)
                // gives the sprite name "n053".
                sprites[i].spriteName = prefix + charCodes[i].ToString().PadLeft(3, '0');
                sprites[i].SetDimensions((int)size.x, (int)size.y);
                sprites[i].depth = depth;
                sprites[i].gameObject.layer = LayerMask.NameToLayer("2D UI");
                sprites[i].pivot = spritePivot;
                sprites[i].transform.localPosition = pos;
                sprites[i].gameObject.SetActive(true);
            }
            else
            {
                sprites[i].gameObject.SetActive(false);
            }
            sprites[i].name = "Num" + i.ToString().PadLeft(3, '0');
            // The x position advances for hidden sprites as well. This has no effect, because
            // hidden sprites are never shown.
            pos.x += space;
        }
    }
}
