// Stands in for NGUI's UIAtlas: a texture holding named sprites. Only the sprites' names and sizes are kept.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public int width;
		public int height;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite sp in spriteList)
			if (sp != null && sp.name == name) return sp;
		return null;
	}

	public List<string> GetListOfSprites()
	{
		var list = new List<string>();
		foreach (Sprite sp in spriteList)
			if (sp != null && !string.IsNullOrEmpty(sp.name)) list.Add(sp.name);
		return list;
	}
}
