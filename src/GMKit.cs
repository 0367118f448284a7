/*
 * A debug panel that records itself in Inst while it exists, maps the F1 and F2 keys to the
 * time-scale and kill buttons among its children, and fades its NGUI panel through a slider.
 * Whenever the panel becomes fully transparent, a maximize button is shown so the panel can be
 * brought back.
 */
using System;
using UnityEngine;

public class GMKit : MonoBehaviour
{
	public static GMKit Inst { get; private set; }

	[SerializeField]
	private GameObject maximize;

	[SerializeField]
	private UIPanel panel;

	[SerializeField]
	private UISlider alphaSlider;

	[SerializeField]
	private KeyCode timeKeyCode = KeyCode.F1;

	[SerializeField]
	private KeyCode killKeyCode = KeyCode.F2;

	public bool isSkipMissionBattle;

	private float alpha
	{
		get
		{
			// Reads as 0 when no panel is assigned, so a missing panel counts as hidden.
			return (!(panel != null)) ? 0f : panel.alpha;
		}
		set
		{
			if (panel != null)
			{
				panel.alpha = value;
			}
		}
	}

	private void Awake()
	{
		Inst = this;
	}

	private void Start()
	{
		if (alphaSlider != null)
		{
			alphaSlider.value = 0f;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(timeKeyCode))
		{
			GetComponentInChildren<GMKit_TimeScale>().OnClick();
		}
		if (Input.GetKeyDown(killKeyCode))
		{
			GetComponentInChildren<GMKit_Kill>().OnClick();
		}
	}

	private void OnDestroy()
	{
		Inst = null;
	}

	public static void CreateInstance()
	{
		// Acts as a toggle: if no kit exists, one is created under the first UIRoot from the
		// Resources prefab named after the class; otherwise the existing kit is destroyed,
		// immediately when the game is not playing.
		GMKit gMKit = UnityEngine.Object.FindObjectOfType<GMKit>();
		if (gMKit == null)
		{
			GameObject original = Resources.Load<GameObject>(typeof(GMKit).Name);
			NGUITools.AddChild(UIRoot.list[0].gameObject, original);
		}
		else if (Application.isPlaying)
		{
			UnityEngine.Object.Destroy(gMKit.gameObject);
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(gMKit.gameObject);
		}
	}

	private void TakeScreenshot()
	{
		string screenshotFileName = string.Format("Unity{0}.png", DateTime.Now.ToString("yyyyMMddhhmmss"));
		Application.CaptureScreenshot(screenshotFileName);
		UnityEngine.Debug.Log("Capture Screenshot at " + screenshotFileName);
	}

	public void OnChangeValue_Alpha(float value)
	{
		alpha = value;
		// Only a value of exactly 0 shows the maximize button, and OnClick_Maximize is what hides
		// it again.
		if (alpha == 0f)
		{
			maximize.SetActive(true);
		}
	}

	public void OnClick_Maximize()
	{
		maximize.SetActive(false);
		alphaSlider.value = 1f;
		alpha = 1f;
	}

	public void OnClick_Minimize()
	{
		maximize.SetActive(true);
		alpha = 0f;
	}
}
