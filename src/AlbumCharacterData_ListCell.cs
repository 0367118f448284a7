using UnityEngine;

/// <summary>
/// One entry of a partner's detail list in the album: its title and text, and a mark for an entry
/// unlocked since the last visit.
/// </summary>
public class AlbumCharacterData_ListCell : MonoBehaviour
{
	public GameObject newTag;
	public UILabel titleText;
	public UILabel text;
}
