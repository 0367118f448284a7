using UnityEngine;

/// <summary>
/// First page of the album: the three books (chapters, fetters, characters). Choosing one
/// remembers it in the album service and opens its page.
/// </summary>
public class AlbumEntrance : AlbumPanel
{
	/// <summary>
	/// Opens the book at index (0 chapters, 1 fetters, 2 characters).
	/// </summary>
	public void OnClick_Book(int index)
	{
		AlbumInfo[] books = AlbumView.Inst.albumInfo;
		if (books == null || index < 0 || index >= books.Length)
		{
			return;
		}
		albumService.bookIndex = index;
		books[index].Show();
	}

	/// <summary>Reference by UI.</summary>
	public void OnClick_MasterBook() { OnClick_Book(0); }

	/// <summary>Reference by UI.</summary>
	public void OnClick_FettersBook() { OnClick_Book(1); }

	/// <summary>Reference by UI.</summary>
	public void OnClick_CharacterBook() { OnClick_Book(2); }
}
