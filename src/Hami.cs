/*
 * Deactivates its own GameObject as soon as it starts.
 */
using UnityEngine;

public class Hami : MonoBehaviour {

	[SerializeField]
	GameObject goodsList;
	
	void Start () {

		gameObject.SetActive(false);
	}
	
}
