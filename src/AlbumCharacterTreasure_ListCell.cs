using UnityEngine;

/// <summary>
/// The partner's treasure in the album: the open face (name, icon, text) when the partner has a
/// treasure, else the closed face.
/// </summary>
public class AlbumCharacterTreasure_ListCell : MonoBehaviour
{
	public GameObject open;
	public UILabel open_titleText;
	public UITexture open_icon;
	public UILabel open_text;
	public GameObject close;
}
