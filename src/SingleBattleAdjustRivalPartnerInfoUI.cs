/*
 * Fills a rival partner card from a Packet.Partner: icon, job sprite, star row, style name, level
 * and tempPower, which BATTLE_POWER also returns once SetRivalPartner has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleBattleAdjustRivalPartnerInfoUI : MonoBehaviour
{
	private Packet.Partner partner;

	[SerializeField]
	private UITexture partnerIcon;

	[SerializeField]
	private UISprite jobIcon;

	[SerializeField]
	private UILabel styleName;

	[SerializeField]
	private UILabel partnerLevel;

	[SerializeField]
	private UILabel partnerBattlePower;

	[SerializeField]
	private List<UISprite> starIcons = new List<UISprite>();

	public int BATTLE_POWER
	{
		get
		{
			return this.partner.tempPower;
		}
	}

	public void SetRivalPartner(Packet.Partner partner_)
	{
		this.partner = partner_;
		// The icon loads through a coroutine started on ViewManager.Inst, so the texture arrives
		// later and the load does not run on this component.
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.partner.detail.icon, delegate(Texture2D tex_)
		{
			this.partnerIcon.mainTexture = tex_;
		}));
		GUIModule.SetSprite(this.jobIcon, this.partner.detail.jobType.iconAtlas, this.partner.detail.jobIconSprite);
		for (int i = 0; i < this.starIcons.Count; i++)
		{
			// Star i is shown when i + 1 <= starRank; for example, starRank 3 shows the first
			// three.
			this.starIcons[i].gameObject.SetActive(i + 1 <= this.partner.starRank);
		}
		this.styleName.text = this.partner.detail.style.Name;
		this.partnerLevel.text = this.partner.lv.ToString();
		this.partnerBattlePower.text = this.partner.tempPower.ToString();
	}
}
