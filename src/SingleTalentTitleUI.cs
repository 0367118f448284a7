/*
 * Fills the title strip of a talent upgrade view: the type background sprite, the type name and
 * the talent name. isUpLv picks whether the level block or the star-rank block is shown. The old
 * and new values are written to their labels in both modes, so a caller showing a star-rank change
 * passes star ranks through the oldLv and newLv parameters.
 */
using UnityEngine;

public class SingleTalentTitleUI : MonoBehaviour {
	//名稱區的標籤
	[SerializeField]
	private UISprite talentTypeBG;
	[SerializeField]
	private UILabel talentTypeName;
	[SerializeField]
	private UILabel talentNameText;
	[SerializeField]
	private GameObject titleLvObject;
	[SerializeField]
	private GameObject titleStarRankObject;
	[SerializeField]
	private UILabel oldLvText;
	[SerializeField]
	private UILabel newLvText;

	/// <summary>
	/// 外部呼叫，設定SingleTalent的標題標籤
	/// </summary>
	/// <param name="typeBGSpriteName"></param>
	/// <param name="typeName"></param>
	/// <param name="talentName"></param>
	/// <param name="isUpLv"></param>
	/// <param name="oldLv"></param>
	/// <param name="newLv"></param>
	public void SetTalentTitle(string typeBGSpriteName, string typeName, string talentName, bool isUpLv, int oldLv, int newLv) {
		talentTypeBG.spriteName = typeBGSpriteName;
		talentTypeName.text = typeName;
		talentNameText.text = talentName;
		// Exactly one of the two title blocks is active after these two lines.
		titleLvObject.SetActive(isUpLv);
		titleStarRankObject.SetActive(!isUpLv);
		oldLvText.text = oldLv.ToString();
		newLvText.text = newLv.ToString();
    }
}
