/*
 * A toggle that runs the game at three times normal speed while on and shows its state on a label.
 */
using UnityEngine;

public class GMKit_TimeScale : MonoBehaviour
{
	private const string TimeNormalText = "加速：OFF";

	private const string TimeSpeedUpText = "加速：ON";

	[SerializeField]
	private UILabel label;

	private bool isSpeedUp;

	private void Start()
	{
		SetLabelText();
	}

	private void LateUpdate()
	{
		// The 3x scale is reapplied every LateUpdate, so it overrides changes other code makes to
		// Time.timeScale.
		if (isSpeedUp)
		{
			Time.timeScale = 3f;
		}
	}

	public void OnClick()
	{
		isSpeedUp = !isSpeedUp;
		if (!isSpeedUp)
		{
			// Normal speed is restored only once, at the moment the toggle is turned off.
			Time.timeScale = 1f;
		}
		SetLabelText();
	}

	private void SetLabelText()
	{
		if (label != null)
		{
			label.text = ((!isSpeedUp) ? "加速：OFF" : "加速：ON");
		}
	}
}
