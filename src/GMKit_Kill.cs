/*
 * A toggle that, while on, kills the current battle's monsters at once and then again every
 * second, and shows its state on a label.
 */
using UnityEngine;

public class GMKit_Kill : MonoBehaviour
{
	private const string KillMonsterAutoT = "自動殺怪：ON";

	private const string KillMonsterAutoF = "自動殺怪：OFF";

	[SerializeField]
	private UILabel label;

	private bool isAuto;

	private float currentTime;

	private float time = 1f;

	private void Start()
	{
		currentTime = time;
	}

	private void Update()
	{
		if (isAuto)
		{
			// Time.deltaTime is scaled, so under the 3x time scale a kill comes about every third
			// of a real second.
			currentTime -= Time.deltaTime;
			if (currentTime <= 0f)
			{
				KillAllMonster();
				currentTime = time;
			}
		}
	}

	public void OnClick()
	{
		isAuto = !isAuto;
		if (isAuto)
		{
			KillAllMonster();
		}
		else
		{
			// Turning off resets the countdown, so after the next activation's immediate kill a
			// full second passes before another.
			currentTime = time;
		}
		SetLabelText();
	}

	private void KillAllMonster()
	{
		ViewManager inst = ViewManager.Inst;
		// Nothing happens unless a ViewManager instance and an ActorManager in the scene both
		// exist.
		if (inst != null)
		{
			ActorManager actorManager = UnityEngine.Object.FindObjectOfType<ActorManager>();
			if (actorManager != null)
			{
				actorManager.KillAllMonsterForFinished();
			}
		}
	}

	private void SetLabelText()
	{
		if (label != null)
		{
			label.text = ((!isAuto) ? "自動殺怪：OFF" : "自動殺怪：ON");
		}
	}
}
