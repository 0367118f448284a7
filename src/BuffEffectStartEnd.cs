/*
 * Drives a buff effect prefab's start and end parts: enabling shows the start part, and
 * ShowBuffEnd swaps to the end part for buffEndTime seconds, then hides it.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class BuffEffectStartEnd : MonoBehaviour
{
	[Tooltip("Buff開始特效")]
	public GameObject buffStart;

	[Tooltip("Buff結束特效")]
	public GameObject buffEnd;

	[Tooltip("Buff結束特效時間長度")]
	public float buffEndTime;

	/// <summary>
	/// Runs on each activation, so a re-enabled effect starts in its start state again.
	/// </summary>
	void OnEnable()
	{
		if (buffStart == null)
		{
			Debug.LogError(name + " : buffStart = Null");
			return;
		}

		if(buffEnd == null)
		{
			Debug.LogError(name + " : buffEnd = Null");
			return;
		}

		buffStart.SetActive(true);
		buffEnd.SetActive(false);
	}

	public IEnumerator ShowBuffEnd()
	{
		if (buffStart == null || buffEnd == null)
		{
			yield break;
		}

		buffStart.SetActive(false);
		buffEnd.SetActive(true);
		yield return new WaitForSeconds(buffEndTime);
		buffEnd.SetActive(false);
	}
}
