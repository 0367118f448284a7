/*
 * Spins the object around its local y axis every frame and lets the player drag horizontally to
 * turn it, with a short coasting spin after release.
 */
using UnityEngine;

public class PartnerRotationController : MonoBehaviour {
	private Vector3 partnerPos;
	private float rotateSpeed = -1;
	private float additionalSpeed = 0f;
	private bool isPressed = false;
	private float prevTouchPosX;

	void Start () {
	
	}
	
	/// <summary>
	/// When idle, the object turns rotateSpeed plus additionalSpeed degrees per frame, and
	/// additionalSpeed decays by 0.5 per frame to 0: for example 3, 2.5, 2, and so on down to 0.5,
	/// then 0.
	/// </summary>
	void Update () {
		if (isPressed == false) {
			partnerPos = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3(partnerPos.x, partnerPos.y + rotateSpeed + additionalSpeed, partnerPos.z);
		
			if (Mathf.Abs(additionalSpeed) > 0.5f) {
				if (additionalSpeed < 0) {
					additionalSpeed += 0.5f;
				} else {
					additionalSpeed -= 0.5f;
				}
			} else {
				additionalSpeed = 0;
			}
		
		} else {
			// Dragging right by 6 pixels sets rotateSpeed to -1 and additionalSpeed to -3 for the
			// coast after release, and turns the object by -6 degrees. Moves under 1 pixel turn
			// nothing.
			float chabuniTouchPosX = Input.mousePosition.x - prevTouchPosX;
            prevTouchPosX = Input.mousePosition.x;
			
			if (chabuniTouchPosX != 0) {
				rotateSpeed = 1;
				additionalSpeed = Mathf.Abs(chabuniTouchPosX / 2f);
                if (chabuniTouchPosX > 0) {
					rotateSpeed = rotateSpeed * -1f;
					additionalSpeed = additionalSpeed * -1f;
				}
			} else {
				rotateSpeed = 0;
				additionalSpeed = 0;
			}
				
            if (Mathf.Abs(chabuniTouchPosX) < 1f) {
            	return;
            }
			
            partnerPos = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3(partnerPos.x, partnerPos.y - chabuniTouchPosX, partnerPos.z);
		}
	}

	void OnMouseDown(){
		isPressed = true;
		prevTouchPosX = Input.mousePosition.x;
	}

	void OnMouseUp(){
		isPressed = false;
        prevTouchPosX = 0;
	}
}
