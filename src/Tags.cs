/*
 * Holds tag names as string constants so code can refer to them without retyping each literal.
 */
using UnityEngine;

public class Tags
{
	public const string Untagged = "Untagged";
    public const string Respawn = "Respawn";
    public const string Finish = "Finish";
    public const string EditorOnly = "EditorOnly";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string GameController = "GameController";

    /// <summary>
    /// Tags beyond Unity's built-in set; the first keeps a space inside its string.
    /// </summary>
    public const string _3D_Camera = "3D Camera";
    public const string GameCamera = "GameCamera";
}
