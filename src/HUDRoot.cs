/// <summary>
/// Sets the game object as a static reference for HUDText.
/// </summary>

using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot : MonoBehaviour
{
	static public GameObject go;

	/// <summary>
	/// Each instance overwrites the shared reference, so the last one to wake is used.
	/// </summary>
	void Awake() { go = gameObject; }
}
