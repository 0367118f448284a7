using UnityEngine;

/// <summary>
/// The partner's introduction text in the album.
/// </summary>
public class AlbumCharacterIntroduction_ListCell : MonoBehaviour
{
	public UILabel introduction;
}
