/*
 * Shows floating damage, heal and SP numbers over targets. Each Play call resolves the target's
 * "Beaten Root" child, or the target itself, and ShowHUDText reuses one HUDText per target, keyed
 * by its hash code, creating it under HUDRoot with a UIFollowTarget on first use. Every interval
 * seconds Update drops entries whose follow target has become null. Start needs HUDRoot to exist;
 * otherwise the component destroys itself before hudTexts is created.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDTextManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance awakened wins.
	/// </summary>
	public static HUDTextManager Instance { get; private set; }
	public GameObject HUDTextPrefab;
	public float stayDuration;
	public float interval = 2.0f;

	/// <summary>
	/// Keyed by the target GameObject's hash code, so repeated hits on one object stack into the
	/// same HUDText.
	/// </summary>
	IDictionary<int, HUDText> hudTexts;
	float elapsedTime;


	public Color damageValueColor = Color.red;

	void Awake ()
	{
		Instance = this;
		name = GetType().Name;
	}

	void Start ()
	{
		if (HUDRoot.go == null) {
			Debug.LogError ("HUD Root must be exist. Component/NGUI/Examples/HUD Root");
			Destroy (this);
			return;
		}

		// init interval timer
		elapsedTime = interval;
		// Created in Start, so Play calls before Start would hit a null dictionary.
		hudTexts = new Dictionary<int, HUDText> ();
	}

	void Update ()
	{
		// refresh every interval
		elapsedTime -= Time.deltaTime;
		if (elapsedTime <= 0) {
			// Keys are gathered first and removed afterwards because changing a dictionary while
			// enumerating it throws.
			var deadTargetIds = new List<int> ();

			foreach (var key in hudTexts.Keys) {
				var hudText = hudTexts [key];
				var target = hudText.GetComponent<UIFollowTarget> ().target;
				// Destroyed Unity objects compare equal to null, so this catches targets destroyed
				// since the entry was made.
				if (target == null) {
					deadTargetIds.Add (key);
				}
			}

			foreach (var key in deadTargetIds) {
				hudTexts.Remove (key);
			}

			elapsedTime = interval;
		}
	}

	void ShowHUDText (GameObject target, object message, Color color, float stayDuration)
	{
		var targetID = target.GetHashCode ();

		HUDText text = hudTexts.ContainsKey (targetID) ? hudTexts [targetID] : null;
		if (text == null) {
			var go = NGUITools.AddChild (HUDRoot.go, HUDTextPrefab);
			text = go.GetComponent<HUDText> ();
			
			var follower = go.AddComponent<UIFollowTarget> ();
			
			follower.target = target.transform;
			// Needs an active object tagged "GameCamera" with a Camera component, else this line
			// throws.
			follower.gameCamera = GameObject.FindGameObjectWithTag ("GameCamera").GetComponent<Camera> ();
			
			hudTexts.Add (targetID, text);
		}
		// The stayDuration parameter hides the field of the same name; the Play methods pass the
		// field's value.
		text.Add (message, color, stayDuration);
	}
	
	public void PlayDamageNumber (GameObject target, int damage)
	{
		 ShowHUDText (FindBeatenRoot (target), damage.ToString (), damageValueColor, stayDuration);
	}

	public void PlayHealNumber (GameObject target, int healPoint)
	{
		 ShowHUDText (FindBeatenRoot (target), healPoint.ToString (), Color.green, stayDuration);
	}
	
	public void PlaySpNumber (GameObject target, int healPoint)
	{
		ShowHUDText (FindBeatenRoot (target), healPoint.ToString (), Color.yellow, stayDuration);
	}

	GameObject FindBeatenRoot (GameObject target)
	{
		// Looks only among direct children for a child named "Beaten Root".
		Transform targetTransform = target.transform.FindChild ("Beaten Root");
		if(targetTransform == null)
			return target;
		return targetTransform.gameObject;
	}


	
}
