/*
 * Keeps its GameObject alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	private void Start() {
		Global.DontDestroyOnLoad(gameObject);
	}
}
