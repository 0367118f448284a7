/*
 * A button that flips the shared isSkipMissionBattle flag on GMKit.Inst and shows its state on the
 * label, so a GMKit must exist first.
 */
using UnityEngine;

public class GMKit_SkipBattle : MonoBehaviour
{
	private const string SkipBattleT = "跳過戰鬥：ON";

	private const string SkipBattleF = "跳過戰鬥：OFF";

	[SerializeField]
	private UILabel label;

	public void OnClick()
	{
		GMKit.Inst.isSkipMissionBattle = !GMKit.Inst.isSkipMissionBattle;
		SetLabelText();
	}

	private void SetLabelText()
	{
		if (label != null)
		{
			label.text = ((!GMKit.Inst.isSkipMissionBattle) ? "跳過戰鬥：OFF" : "跳過戰鬥：ON");
		}
	}
}
