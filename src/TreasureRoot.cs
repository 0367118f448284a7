using UnityEngine;

/// <summary>
/// Marker component; its methods are empty.
/// </summary>
public class TreasureRoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
