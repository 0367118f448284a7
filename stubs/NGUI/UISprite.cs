// Stands in for NGUI's UISprite: a widget showing one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public bool isValid { get { return mAtlas != null && mAtlas.GetSprite(mSpriteName) != null; } }

	public override Texture mainTexture
	{
		get { return mAtlas != null ? mAtlas.texture : null; }
		set { }
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
		set { }
	}

	/// <summary>Takes the sprite's own size from the atlas, where the atlas knows it.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mAtlas == null) return;
		UIAtlas.Sprite sp = mAtlas.GetSprite(mSpriteName);
		if (sp == null || sp.width <= 0 || sp.height <= 0) return;
		if (mType == Type.Simple || mType == Type.Filled) SetDimensions(sp.width, sp.height);
	}
}
