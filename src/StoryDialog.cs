/*
 * Shows the dialogue-style text box for a story line whose speaker stands on the left or the
 * right. ShowText checks the callback, the data and the speaker, stores them for the base class,
 * then sets the name label, the frame sprite and an arrow facing the speaker's side, and calls
 * SetText last. When a check fails it calls the end callback, or sets the TextEnd status if there
 * is no callback, so the caller still gets an end signal. Off-screen frame types throw, since
 * StoryOffScreen handles them.
 */
using System;
using UnityEngine;


	
[ExecuteInEditMode]
public class StoryDialog : StoryTextAbstract
{
	private const	string	IMG_DIALOG_LOW	= "ImgStoryCharDialog_006";
	private const	string	IMG_DIALOG_OS	= "ImgStoryCharDialog_007";
	private const	string	IMG_DIALOG_HIGH	= "ImgStoryCharDialog_004";
	private const	string	IMG_ARROW_LOW	= "ImgStoryCharDialog_003";
	private const	string	IMG_ARROW_OS	= "ImgStoryCharDialog_002";
	/// <summary>
	/// These are x offsets for the right side; the left side uses the same distances written as
	/// negative literals (-336 and -93).
	/// </summary>
	private const	int		NAME_DIS_X		= 336;
	private const	int		ARROW_DIS_X		= 93;

	[SerializeField]	private UIWidget			bg;				
	[SerializeField]	private Transform			speakerNameGroup;
	[SerializeField]	private UILabel				speakerName;
	[SerializeField]	private UISprite			bar;
	[SerializeField]	private UISprite			arrow;
	/// <summary>
	/// Indexed by TextFrame value: SetBgSprite turns on only the entry whose index equals the
	/// frame, for example dialogs[4] for DialogHigh, and turns the others off.
	/// </summary>
	[SerializeField]	private UIWidget[]			dialogs;

	public override void ShowText(StoryData _storyData, Action _textEndFunc)
	{
		// 初始化
		Init();
		
		// 檢查傳入的參數
		if (_textEndFunc == null)
		{
			TeldatiaDebug.LogWarning("StoryDialog.ShowText()：沒有傳入textEndFunc！");
			StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextEnd);
			return;
		}
		if (_storyData == null)
		{
			TeldatiaDebug.LogWarning("StoryDialog.ShowText()：沒有傳入StoryData！");
			_textEndFunc();
			return;
		}

		// 檢查相關欄位是否有誤
		if (StorySystem.IsFieldNull(_storyData.speaker.ToString()))
		{
			TeldatiaDebug.LogWarning("StoryDialog.ShowText()：使用「對話」樣式的文字框，storyData.speaker 不可以為空值，請檢查 MOM_Story_Settings！");
			_textEndFunc();
			return;
		}

		// 設定參數
		storyData = _storyData;
		textEndFunc = _textEndFunc;

		// 決定說話者方向，並防呆
		StoryEnum.Direct direct;
		// The side is found by matching the speaker id against the left and right ids; a speaker
		// who stands on neither side is rejected.
		if (_storyData.left.Equals(_storyData.speaker)) direct = StoryEnum.Direct.Left;
		else if (_storyData.right.Equals(_storyData.speaker)) direct = StoryEnum.Direct.Right;
		else
		{
			TeldatiaDebug.LogWarning("StoryDialog.ShowText()：使用「對話」樣式的文字框，speaker 必須是左邊角色或者右邊角色，不可以填第三者！");
			// This path reports completion through textEndFunc and returns.
			_textEndFunc();
			return;
		}

		// 設定對話內容
		SetName(direct);
		SetBg(direct);
		SetText();   // 最後才設定文字，因為設定完會馬上執行動畫
	}

	private void Init()
	{
		// Each line starts with the box back at the local origin.
		transform.localPosition = Vector3.zero;
	}

	private void SetName(StoryEnum.Direct direct)
	{
		// 設定角色名稱
		PartnerData partner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(storyData.speaker);
		if (partner == null)
		{
			TeldatiaDebug.LogWarning("StoryDialog.SetName()：storyData.speaker「ID =" + storyData.speaker + "」不在 MOM_Settings.PartnerData 內，請檢查 MOM_Story_Settings.IndexGroup.角色名稱 與 MOM_Settings.PartneData 的角色清單是否一致！");
			speakerName.text = string.Empty;
			return;
		}
		// A set specailName replaces the partner's own name on the label.
		if (StorySystem.IsFieldNull(storyData.specailName)) speakerName.text = partner.name;
		else speakerName.text = storyData.specailName;

		// 調整姓名的左右間距
		Vector3 localPos = speakerNameGroup.localPosition;
		localPos.x = direct == StoryEnum.Direct.Right ? NAME_DIS_X : -336;
		speakerNameGroup.localPosition = localPos;
	}

	private void SetBg(StoryEnum.Direct direct)
	{
		StoryEnum.TextFrame frame = (StoryEnum.TextFrame)storyData.textBg;

		switch(frame)
		{ 
			case StoryEnum.TextFrame.OffScreenNone:
			case StoryEnum.TextFrame.OffScreenLow:
			case StoryEnum.TextFrame.OffScreenHigh:
				throw new NotSupportedException("旁白框不應該使用StoryDialog，請檢查程式碼並改用StoryOffScreen！");
			// 對話框 - LOW
			case StoryEnum.TextFrame.DialogLow:
				SetBgSprite(frame);
				arrow.spriteName = IMG_ARROW_LOW;
				bar.enabled = arrow.enabled = true;
				// Low and OS frames show the bar and arrow and set the top anchor offset to 152;
				// the High frame hides both and uses 218.
				bg.topAnchor.Set(0, 152);
				break;
			// 對話框 - HIGH
			case StoryEnum.TextFrame.DialogHigh:
				SetBgSprite(frame);
				bar.enabled = arrow.enabled = false;
				bg.topAnchor.Set(0, 218);
				break;
			// 對話框 - OS
			case StoryEnum.TextFrame.DialogOS:
				SetBgSprite(frame);
				arrow.spriteName = IMG_ARROW_OS;
				bar.enabled = arrow.enabled = true;
				bg.topAnchor.Set(0, 152);
				break;
			default:
				throw new NotSupportedException("尚未定義 StoryEnum.TextFrame 類型：" + frame);
		}

		// 讓對話框與角色站在左右一致的方向，但也設定了兩個會面對彼此的對話框
		Vector3 arrowPos = arrow.transform.localPosition;

		arrowPos.x = direct == StoryEnum.Direct.Right ? ARROW_DIS_X : -93;
		arrow.transform.localPosition = arrowPos;
		// On the left side the arrow is placed at -93 and turned 180 degrees about Y, mirroring
		// the right-side arrow.
		arrow.transform.localRotation = Quaternion.Euler(direct == StoryEnum.Direct.Right ? Vector3.zero : Vector3.up * 180);
	}

	private void SetBgSprite(StoryEnum.TextFrame frame)
	{
		for (int i=0; i<dialogs.Length; ++i)
		{
			// Null slots in dialogs are skipped.
			if (dialogs[i] != null)
				dialogs[i].gameObject.SetActive(i == (int)frame);
		}
	}
}
