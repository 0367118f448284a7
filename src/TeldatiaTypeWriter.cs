/*
 * Reveals a UILabel's text one character at a time at a set rate, optionally playing a sound per
 * character and calling back when done. StartWriter resets all state and arms Update, which moves
 * a character index past NGUI markup and shows the text up to that index. Complete either restarts
 * the loop or shows the full text and fires the callback. OnEnable can start writing by itself,
 * reusing the label's own text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TeldatiaTypeWriter : MonoBehaviour
{
	public delegate void TypeFinish();

	[SerializeField]
	private bool isAutoLoopWrite;
	[Tooltip("是否自動打字不循環")]
	[SerializeField]
	private bool isAutoWrite;
	[Tooltip("使用自動打字時速度，每秒幾個字")]
	[SerializeField]
	private int autoWriteSpeed = 5;

	public bool IsWorking { get; private set; }

	private TypeFinish typeFinish;

	private AudioClip clip;

	private AudioModule audioModule;

	private float writePause;
	private float timer;

	private UILabel label;
	private string fullText;
	private int currentIndex;

	private List<string> strings;

	private struct ColorCode
	{
		public int insertIndex;
		public string Prefix;
		public string Middle;//中間變數
		public string Suffix;
	}

	private List<ColorCode> colorCodes;

	private bool isLoop;

	void OnEnable()
	{
		if (isAutoLoopWrite)
		{
			if (label == null)
			{
				label = GetComponent<UILabel>();
			}

			// The first enable captures the label's text; later enables reuse it, because
			// StartWriter keeps it in fullText.
			if (string.IsNullOrEmpty(fullText))
			{
				fullText = label.text;
			}

			StartWriter(fullText, autoWriteSpeed, true);
		}
		else if (isAutoWrite)
		{
			if (label == null)
			{
				label = GetComponent<UILabel>();
			}

			if (string.IsNullOrEmpty(fullText))
			{
				fullText = label.text;
			}

			StartWriter(fullText, autoWriteSpeed);
		}
	}

	/// <summary>
	/// Unity also calls Reset when the component is added or reset in the editor. It clears the
	/// label and all writing state, while audioModule is looked up once and kept.
	/// </summary>
	void Reset()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}

		if (audioModule == null)
		{
			audioModule = TeldatiaModuleManager.FindModule<AudioModule>();
		}

		typeFinish = null;
		clip = null;

		label.text = fullText = string.Empty;
		currentIndex = 0;

		timer = 0;
		IsWorking = false;

		isLoop = false;
	}

	void Update()
	{
		if (IsWorking)
		{
			// At most one character is revealed per frame, so rates above the frame rate are
			// capped at one character per frame.
			if (timer >= writePause)
			{
				// ParseSymbol moves currentIndex past a markup symbol at that position, and the
				// loop skips several in a row, so the shown substring never ends inside a tag.
				while (NGUIText.ParseSymbol(fullText, ref currentIndex))
				{
				}

				label.text = fullText.Substring(0, currentIndex);
				
				timer = 0;
				currentIndex++;

				PlayOneShot();

				if (currentIndex >= fullText.Length)
				{
					Complete();
				}
			}

			timer += Time.deltaTime;
		}
	}

	private void PlayOneShot()
	{
		if (audioModule == null)
		{
			return;
		}

		if (clip == null)
		{
			return;
		}

		audioModule.PlaySE(clip);
	}

	public void StartWriter(string fullText, int charsPerSecond, bool isLoop = false)
	{
		StartWriter(fullText, charsPerSecond, (AudioClip)null, isLoop);
	}

	public void StartWriter(string fullText, int charsPerSecond, AudioClip clip, bool isLoop = false)
	{
		StartWriter(fullText, charsPerSecond, clip, null, isLoop);
	}

	public void StartWriter(string fullText, int charsPerSecond, TypeFinish typeFinish, bool isLoop = false)
	{
		StartWriter(fullText, charsPerSecond, null, typeFinish, isLoop);
	}

	public void StartWriter(string fullText, int charsPerSecond, AudioClip clip, TypeFinish typeFinish, bool isLoop = false)
	{
		// Reset clears the fullText field, but the parameter of the same name shadows it, so the
		// text passed in is kept.
		Reset();
		this.isLoop = isLoop;
		// Turns literal backslash-n pairs into real line breaks.
		this.fullText = fullText.Replace("\\n", "\n");
		// Seconds per character: 5 gives 0.2, and zero or negative rates are treated as 1.
		writePause = 1f / Mathf.Max(1, charsPerSecond);
		this.clip = clip;
		this.typeFinish = typeFinish;
		IsWorking = true;
	}

	/// <summary>
	/// Can be called early to skip to the end; in loop mode it only clears the label and starts
	/// again from the first character.
	/// </summary>
	public void Complete()
	{
		if (isLoop)
		{
			label.text = string.Empty;
			currentIndex = 0;
			timer = 0;
			return;
		}
		IsWorking = false;
		label.text = fullText;
		if (typeFinish != null)
		{
			typeFinish();
		}
	}
}
