/*
 * Adds nothing to LoginRoutineBase; all of its behaviour is inherited.
 */
using UnityEngine;

public class LoginLinkRoutine : LoginRoutineBase {
	
}
