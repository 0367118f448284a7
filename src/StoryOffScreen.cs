/*
 * Shows narration-style text. ShowText checks the callback and data the same way StoryDialog does,
 * then shows or hides the speaker name, chooses an outline color for frame 0, and calls SetText
 * last.
 */
using System;
using UnityEngine;


public class StoryOffScreen : StoryTextAbstract
{
	[SerializeField]	private GameObject			speakerNameGroup;
	[SerializeField]	private UILabel				speakerName;

	public override void ShowText(StoryData _storyData, Action _textEndFunc)
	{
		// 檢查傳入的參數
		if (_textEndFunc == null)
		{
			TeldatiaDebug.LogWarning("StoryOffScreen.ShowText()：沒有傳入textEndFunc！");
			StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextEnd);
			return;
		}
		if (_storyData == null)
		{
			TeldatiaDebug.LogWarning("StoryOffScreen.ShowText()：沒有傳入StoryData！");
			_textEndFunc();
			return;
		}
		storyData = _storyData;
		textEndFunc = _textEndFunc;


		// 設定說話者
		SetSpeaker();
		// 設定文字框外發光
		SetOutLine();
		// 最後才設定文字，因為設定完會馬上執行動畫
		SetText();
	}

	private void SetSpeaker()
	{
		// 沒有姓名（為空值或是-1）
		if (string.IsNullOrEmpty(storyData.specailName)
			|| storyData.specailName.Equals("-1"))
		{
			speakerNameGroup.SetActive(false);
			return;
		}

		// 有姓名
		speakerNameGroup.SetActive(true);
        speakerName.text = storyData.specailName;
	}

	private void SetOutLine()
	{
		// Only frame 0 (OffScreenNone) changes the outline: white when the text has the NGUI black
		// color tag, black otherwise, so the outline differs from black text. Other frames keep
		// whatever effectColor was set before.
		if (storyData.textBg.Equals(0))
		{
			if (storyData.text.Contains("[000000]"))
			{
				text.effectColor = Color.white;
			}
			else
			{
				text.effectColor = Color.black;
			}
		}
	}
}
