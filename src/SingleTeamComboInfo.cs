/*
 * Fills or blanks a team combo skill row. SetComboSkill writes the skill's icon, name and level
 * plus both partners' icon sprites, and ClearComboSkillInfo empties those fields and also the
 * skillPower label, which SetComboSkill leaves as it is.
 */
using UnityEngine;

public class SingleTeamComboInfo : MonoBehaviour
{
	[SerializeField]
	private UISprite skillIcon;

	[SerializeField]
	private UILabel skillName;

	[SerializeField]
	private UILabel skillLv;

	[SerializeField]
	private UILabel skillPower;

	[SerializeField]
	private UISprite partner_1;

	[SerializeField]
	private UISprite partner_2;

	public void SetComboSkill(PartnerData partnerData_, PartnerData comboPartnerData_, SkillData skillData_, int skillLv_)
	{
		this.skillIcon.spriteName = skillData_.icon;
		this.skillName.text = skillData_.name;
		this.skillLv.text = skillLv_.ToString();
		this.partner_1.spriteName = partnerData_.icon;
		this.partner_2.spriteName = comboPartnerData_.icon;
	}

	public void ClearComboSkillInfo()
	{
		this.skillIcon.spriteName = string.Empty;
		this.skillName.text = string.Empty;
		this.skillLv.text = string.Empty;
		this.skillPower.text = string.Empty;
		this.partner_1.spriteName = string.Empty;
		this.partner_2.spriteName = string.Empty;
	}
}
