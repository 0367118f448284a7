/// <summary>
/// Texture helpers called on the texture itself: texture.SetTexture(name) loads the named icon as
/// GUIModule.SetTexture does it.
/// </summary>
public static class UITextureExtensions
{
    public static void SetTexture(this UITexture texture, string textureName)
    {
        GUIModule.SetTexture(texture, textureName);
    }
}
