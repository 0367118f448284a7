using UnityEngine;

/// <summary>
/// One partner a fetters story needs: the open face for an owned partner, else the closed face.
/// </summary>
public class AlbumFettersChar_ListCell : MonoBehaviour
{
	public GameObject open;
	public UILabel open_nameText;
	public UITexture open_icon;
	public GameObject close;
	public UILabel close_nameText;
	public UITexture close_icon;
}
