/*
 * Each click of the "play" button shows a damage number of 500 on target.
 */
using UnityEngine;

public class HUDTextDemo : MonoBehaviour {
	
	public GameObject target;

	void Start () {
	}

	void OnGUI(){
		if(GUILayout.Button("play")){

			HUDTextManager.Instance.PlayDamageNumber(target,500);

		}
	}
}
