/*
 * One player slot on the ready screen. Init fills the nickname and head texture from a member.
 * ShowLoading, ShowReady and ShowDisconnect each turn on exactly one of the three state labels and
 * turn off the other two.
 */
using Packet;
using UnityEngine;

namespace Assets.Scripts.CoBattle.View
{
	public class GameReadyItemView : Battle.BaseComponet
	{
		public UILabel labelName;
		public UITexture heroHeadTex;
		
		public UILabel labelStateOk;
		public UILabel labelStateLoading;
		public UILabel labelStateDisconnect;

		public void Init(CobattleMember member)
		{
			labelName.text = member.nickname;
			// Takes the icon from the first partner only; a member whose partnerDatas is empty
			// would throw here.
			var icon = member.partnerInfo.partnerDatas[0].detail.icon;
			GUIModule.SetTexture(heroHeadTex, icon);
		}
		
		public void ShowLoading()
		{
			labelStateOk.gameObject.SetActive(false);
			labelStateLoading.gameObject.SetActive(true);
			labelStateDisconnect.gameObject.SetActive(false);
		}
		
		public void ShowReady()
		{
			labelStateOk.gameObject.SetActive(true);
			labelStateLoading.gameObject.SetActive(false);
			labelStateDisconnect.gameObject.SetActive(false);
		}
		
		public void ShowDisconnect()
		{
			labelStateOk.gameObject.SetActive(false);
			labelStateLoading.gameObject.SetActive(false);
			labelStateDisconnect.gameObject.SetActive(true);
		}
	}
}
