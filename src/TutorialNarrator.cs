using UnityEngine;

/// <summary>
/// 用來顯示教學敘述對話框的類型。
/// </summary>
public class TutorialNarrator : MonoBehaviour
{
	/// <summary>
	/// 教學中，位於左方的角色的對話框
	/// </summary>
	[SerializeField]
	private GameObject leftTalkFrame;

	/// <summary>
	/// 教學中，位於右方的角色的對話框
	/// </summary>
	[SerializeField]
	private GameObject rightTalkFrame;

	/// <summary>
	/// 教學中，位於左方的角色的對話文字
	/// </summary>
	[SerializeField]
	private UILabel leftLinesLabel;

	/// <summary>
	/// 教學中，位於右方的角色的對話文字
	/// </summary>
	[SerializeField]
	private UILabel rightLinesLabel;

	/// <summary>
	/// The narrator's local position, truncated to whole units.
	/// </summary>
	public int x
	{
		get { return (int)this.transform.localPosition.x; }
	}

	public int y
	{
		get { return (int)this.transform.localPosition.y; }
	}

	private void Start()
	{

	}

	/// <summary>
	/// 設定文字
	/// </summary>
	/// <param name="isLeft"></param>
	/// <param name="text"></param>		
	public void SetText(bool isLeft, string text)
	{
		//基於規格，一開始就要決定，角色出現於左方相反的敘述。
		this.leftTalkFrame.SetActive(isLeft);
		this.leftLinesLabel.text = text;

		// Both labels get the text and only the side matching isLeft is shown, so switching sides
		// needs no new text.
		this.rightTalkFrame.SetActive(!isLeft);
		this.rightLinesLabel.text = text;
	}
}
