/*
 * Connects the league battle screen's chat, return and home buttons to OnClickEventArgs actions
 * sent to the control. It also provides two static helpers that load a partner's icon or battle
 * icon into a UITexture. Each helper looks up the partner by id and returns without touching the
 * texture when no data is found. Otherwise the load runs as a coroutine on the MonoBehaviour the
 * caller passes in, and the texture is set when the callback fires.
 */
using System;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
	public class LeagueBattleView : BaseComponet
    {
        public UIButton buttonChat;
        public UIButton buttonReturn;
        public UIButton buttonHome;

        void Start()
        {
            this.buttonChat.onClick.Add(new EventDelegate(new EventDelegate.Callback(ButtonChat_OnClick)));
            this.buttonReturn.onClick.Add(new EventDelegate(new EventDelegate.Callback(ButtonReturn_OnClick)));
            this.buttonHome.onClick.Add(new EventDelegate(new EventDelegate.Callback(ButtonHome_OnClick)));
            // Registers the control's handler with this component, so the three button notifies
            // reach it.
            addNotify(BaseApp.GetControl().OnNotification);
        }

        public static void LoadIcon(MonoBehaviour mono, long partnerId, UITexture texture)
        {
            PartnerData partnerData = BaseApp.GetPartnerService().GetPartnerDataByID(partnerId);
            if (partnerData == null)
            {
                return;
            }
            // The coroutine belongs to mono, so disabling or destroying mono stops the load before
            // the texture is set.
            mono.StartCoroutine(BaseApp.GetAssetModule().
                LoadAsset<Texture2D>(partnerData.icon, delegate(Texture2D tex)
            {
                texture.mainTexture = tex;
            }));
        }


        /// <summary>
        /// Same lookup and loading as LoadIcon, but it uses partnerData.battleIcon.
        /// </summary>
        public static void LoadHeroIcon(MonoBehaviour mono, long partnerId, UITexture texture)
        {
            PartnerData partnerData = BaseApp.GetPartnerService().GetPartnerDataByID(partnerId);
            if (partnerData == null)
            {
                return;
            }
            mono.StartCoroutine(BaseApp.GetAssetModule().
                LoadAsset<Texture2D>(partnerData.battleIcon, delegate(Texture2D tex)
            {
                texture.mainTexture = tex;
            }));
        }
        public void ButtonChat_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Chat));
        }

        public void ButtonHome_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Home));
        }

        public void ButtonReturn_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Return));
        }
        
    }
}
