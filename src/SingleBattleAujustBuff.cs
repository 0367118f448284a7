/*
 * One selectable buff slot. SetContent stores a buff id and its effect text, ClearContent blanks
 * every sprite and label and returns the slot to the empty state, and a click toggles the selected
 * hint.
 */
using UnityEngine;

public class SingleBattleAujustBuff : MonoBehaviour
{
	private bool isSelected;

	[SerializeField]
	private UISprite buffIcon;

	[SerializeField]
	private UIButton button;

	[SerializeField]
	private UISprite moneyIcon;

	[SerializeField]
	private UILabel moneyAmount;

	[SerializeField]
	private UILabel buffEffect;

	[SerializeField]
	private UISprite selectedHint;

	/// <summary>
	/// -1 marks an empty slot; Start and the click handler treat any id of 0 or less as empty.
	/// </summary>
	private long buffID = -1L;

	public long BUFF_ID
	{
		get
		{
			return this.buffID;
		}
	}

	public bool IS_SELECTED
	{
		get
		{
			return this.isSelected;
		}
	}

	private void Start()
	{
		this.button.isEnabled = this.buffID > 0L;
	}

	public void SetContent(BattleAdjustBuffData battleAdjustBuffData_)
	{
		if (battleAdjustBuffData_ == null)
		{
			this.ClearContent();
			return;
		}
		this.buffID = battleAdjustBuffData_.id;
		this.button.isEnabled = true;
		// description is a format string that receives effect as its first argument.
		this.buffEffect.text = string.Format(battleAdjustBuffData_.description, battleAdjustBuffData_.effect);
	}

	public void ClearContent()
	{
		this.buffIcon.spriteName = string.Empty;
		this.button.normalSprite = string.Empty;
		this.button.hoverSprite = string.Empty;
		this.button.pressedSprite = string.Empty;
		this.button.disabledSprite = string.Empty;
		this.moneyIcon.spriteName = string.Empty;
		this.moneyAmount.text = string.Empty;
		this.buffEffect.text = string.Empty;
		this.selectedHint.gameObject.SetActive(false);
		this.buffID = -1L;
		this.isSelected = false;
	}

	private void OnButtonClickedToDo()
	{
		if (this.buffID <= 0L)
		{
			return;
		}
		// Clicks on an empty slot do nothing; otherwise each click flips IS_SELECTED and the hint
		// along with it.
		this.isSelected = !this.isSelected;
		this.selectedHint.gameObject.SetActive(this.isSelected);
	}
}
