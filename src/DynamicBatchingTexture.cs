using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Several icon textures packed into one texture at run time (GUIModule.CreateDynamicBatchingTexture),
/// with the UV rect of each texture name, so icons share one material.
/// </summary>
public class DynamicBatchingTexture
{
    public Texture2D MainTexture;

    public Dictionary<string, Rect> spriteTextureDictionary = new Dictionary<string, Rect>();
}
