using UnityEngine;

/// <summary>
/// Marks a UISprite or UITexture whose picture differs by language. Replace swaps every marked
/// picture under a GameObject for the one of the current language (Config.i18n): a sprite takes
/// the sprite name baseName_i18n, a texture is loaded from Resources at i18n/{i18n}/{baseName}.
/// </summary>
public class TeldatiaUISpriteOrTexture : MonoBehaviour
{
    [Tooltip("不含語系的圖片名稱")]
    public string baseName;

    private Config.I18n? replacedI18n;

    /// <summary>
    /// Replaces the pictures of go and of its children, inactive ones included.
    /// </summary>
    public static void Replace(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        foreach (TeldatiaUISpriteOrTexture item in go.GetComponentsInChildren<TeldatiaUISpriteOrTexture>(true))
        {
            item.ReplaceByI18n();
        }
    }

    public void ReplaceByI18n()
    {
        if (string.IsNullOrEmpty(baseName) || replacedI18n == Config.i18n)
        {
            return;
        }

        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = baseName + "_" + Config.i18n;
        }

        UITexture texture = GetComponent<UITexture>();
        if (texture != null)
        {
            Texture localized = Resources.Load<Texture>(string.Format("i18n/{0}/{1}", Config.i18n, baseName));
            if (localized != null)
            {
                texture.mainTexture = localized;
            }
        }

        replacedI18n = Config.i18n;
    }
}
