/*
 * A text string keyed by an integer, one row per key.
 */
using UnityEngine;

public class GameTextData
{
    public int key;
    public string text;
}
