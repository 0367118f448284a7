/*
 * Fills one skill row's name and intro labels, coloring the name with a fixed color when isOpen_
 * is true and gray otherwise.
 */
using UnityEngine;

public class SingleTalentSkillInfo : MonoBehaviour {
	[SerializeField]
	private UILabel skillName;
	[SerializeField]
	private UILabel skillIntro;

	public void OpenTalentSkillInfo(string skillName_, string skillIntro_, bool isOpen_) {
		skillName.text = skillName_;
		skillIntro.text = skillIntro_;
		skillName.color = isOpen_? (Color)new Color32(128, 40, 0, 255) : Color.gray;
	}
}
