/*
 * References for one left-list entry: an open set for readable entries and a close set for locked
 * ones.
 */
using UnityEngine;

public class AlbumMasterChapter_ListCell : MonoBehaviour
{
    public GameObject open;
    public UILabel open_chapterText;
    public UILabel open_numberText;
    public UILabel open_nameText;
    public GameObject open_frameLightImg;
    public GameObject open_frameImg;
    public GameObject close;
    public UILabel close_chapterText;
    public UILabel close_numberText;
    public UILabel close_nameText;
}
