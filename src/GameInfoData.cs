/*
 * A title and its contents text, keyed by an integer id.
 */
using UnityEngine;

public class GameInfoData
{
    public int id;
    public string title;
    public string contents;
}
