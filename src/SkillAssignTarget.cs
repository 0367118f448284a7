/*
 * Once initialised, copies a target's position and rotation onto this object each frame, or holds
 * it at a fixed position. Disabling resets all state, so it must be initialised again after
 * re-enabling.
 */
using UnityEngine;

public class SkillAssignTarget : MonoBehaviour 
{
	bool initFinish = false;
	GameObject assignTarget;
	Vector3 assignPos;
	bool followTarget = false;
	
	// Update is called once per frame
	void Update () {
		if(!initFinish)
			return;

		if(followTarget)
		{
			if(assignTarget != null)
			{
				this.transform.position = assignTarget.transform.position;
				this.transform.rotation = assignTarget.transform.rotation;
			}
		}else{
			this.transform.position = assignPos;
		}
	}

	public void InitAssignTarget(GameObject target)
	{
		assignTarget = target;
		followTarget = true;

		initFinish = true;
	}


	public void InitAssignTarget(Vector3 pos)
	{
		assignPos = pos;
		initFinish = true;
	}

	void OnDisable()
	{
		initFinish = false;
		assignTarget = null;
		assignPos = Vector3.zero;
		followTarget = false;
	}
}
