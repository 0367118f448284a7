/*
 * Shows one style name on a tile: Switch lights it with pale yellow text and a white background or
 * grays both out, and STYLE_DATA returns the style set by SetStyleData.
 */
using UnityEngine;

public class SingleBattleAdjustStyleKillUI : MonoBehaviour
{
	private StyleData styleData;

	[SerializeField]
	private UILabel styleName;

	[SerializeField]
	private UISprite bg;

	public StyleData STYLE_DATA
	{
		get
		{
			return this.styleData;
		}
	}

	public void SetStyleData(StyleData styleData_)
	{
		this.styleData = styleData_;
		this.styleName.text = this.styleData.Name;
	}

	public void Switch(bool isOpen_)
	{
		this.styleName.color = ((!isOpen_) ? Color.gray : (Color)new Color32(255, 255, 214, 255));
		this.bg.color = ((!isOpen_) ? Color.gray : Color.white);
	}
}
