/*
 * An inspector entry for one system-open prompt. The homepage selector picks it when player level
 * is at least level and progress lies in minProgress..maxProgress inclusive. Its window then sets
 * progress to setValue and moves to systemIdEnum on click.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 教學的系統開啟
/// 過了特定進度，會啟用此功能
/// </summary>
public class TutorialSystemOpen : MonoBehaviour
{
	/// <summary>
	/// 等級
	/// </summary>
	[Tooltip("等級")]
	public int level;
	/// <summary>
	/// 區間之最小值
	/// </summary>
	[Tooltip("區間之最小值")]
	public int minProgress;
	/// <summary>
	/// 區間之最大值
	/// </summary>
	[Tooltip("區間之最大值")]
	public int maxProgress;
	/// <summary>
	/// 顯示之訊息文字索引值
	/// </summary>
	[Tooltip("顯示之訊息文字索引值")]
	public int message_id;
	/// <summary>
	/// 使用者點擊後，前往此系統
	/// </summary>
	[Tooltip("使用者點擊後，前往此系統")]
	public SystemIdEnum systemIdEnum;
	/// <summary>
	/// 使用者點擊後，將進度值設置為該值
	/// </summary>
	[Tooltip("使用者點擊後，將進度值設置為該值")]
	public int setValue;

	/// <summary>
	/// 顯示之訊息文字
	/// </summary>
	[NonSerialized]
	public string message;

	/// <summary>
	/// Resolves message_id to text once at start; if no LevelUpEffectData row matches, an error is
	/// logged and message stays unset.
	/// </summary>
	private void Start()
	{
		var data = TeldatiaModuleManager.dataModule.LoadSourceData<LevelUpEffectData>()
			            .FirstOrDefault(x => x.id == message_id);
		if (data == null)
		{
			Debug.LogError("The message_id not found:" + message_id);
			return;
		}
		message = data.tutorialMessage;
	}

	public override string ToString()
	{
		return string.Format("{0}, {1}, {2}, {3}, {4}, {5}",
		                     level,
		                     minProgress,
		                     maxProgress,
		                     message,
		                     systemIdEnum,
		                     setValue);
	}
}
