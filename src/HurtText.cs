/*
 * Damage-number display: colour and critical variants, plus digit labels.
 */
using UnityEngine;

public class HurtText : MonoBehaviour
{

	public enum Type
	{
		Red,RedCri,
		White,WhiteCri,
		Yellow,YellowCri,
		Green,
        WhiteMin
	}

	public UILabel[] digits;

}
