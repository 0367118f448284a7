/*
 * Shows one partner slot: icon, level, job icon and star rank, plus a greyed, unclickable state
 * for a partner already in use. The no-argument UpdateView clears the slot. The PartnerData
 * overload sets only the icon and job icon, and the Packet.Partner overload fills everything and
 * applies the in-use state. initView restores the icon saved in Awake and hides the extra widgets,
 * so Awake must run before any clear. Clicks send a PartnerView action with the current partner id
 * to the control.
 */
using Assets.Scripts.LeagueBattle.Event;
using System;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    public class PartnerHeadView : BaseComponet
    {
        public Packet.Partner partner;
        public UITexture partnerIcon;
        public UIButton buttonPartner;
        public UILabel partnerLv;
        public UISprite yoyoTypeIcon;
        public UISprite comboHint;
        public UIGrid starGrid;
        public TeldatiaUIStars stars;
        public GameObject usingUI;
        private Texture oldTexture;

        private UnityEngine.Color32 usingColor=new UnityEngine.Color32(130,130,130,255);
        private long partnerID = -1;

        /// <summary>
        /// Returns 0 when no Packet.Partner is held. The PartnerData overload does not change which
        /// partner is held.
        /// </summary>
        public long partnerId
        {
            get { if (this.partner != null) { return this.partner.id; } else { return 0; } }
        }

        void Awake()
        {
            // Saves the icon set in the scene as the placeholder that initView restores.
            this.oldTexture = this.partnerIcon.mainTexture;
        }

        void Start()
        {
            addNotify(BaseApp.GetControl().OnNotification);
            this.buttonPartner.onClick.Add(new EventDelegate(new EventDelegate.Callback(ButtonPartner_OnClick)));
        }

        private void initView()
        {
            this.partnerIcon.mainTexture = this.oldTexture; 
            this.partnerLv.gameObject.SetActive(false);
            this.stars.gameObject.SetActive(false);
            this.yoyoTypeIcon.gameObject.SetActive(false);
            this.starGrid.Reposition();
            this.SetUsingStatus(false);
        }

        public void UpdateView()
        {
            // Clearing partner makes partnerId read 0 for any later click.
            this.partner = null;
            this.initView();
        }

        public void UpdateView(PartnerData pd)
        {
            // A null PartnerData resets the visuals but keeps any previously held partner.
            if (pd == null)
            {
                this.initView();
                return;
            }
            // The icon texture arrives later through the callback. The job icon is set at once.
            BaseApp.GetApp().StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(pd.icon, delegate(Texture2D tex_)
            {
                this.partnerIcon.mainTexture = tex_;
            }));
            this.yoyoTypeIcon.gameObject.SetActive(true);
            TeldatiaModuleManager.guiModule.ChangeSprite(this.yoyoTypeIcon, pd.jobType.iconAtlas, pd.jobIconSprite);
        }

        public void UpdateView(Packet.Partner partner, bool isUsing)
        {
            this.partner = partner;
            
            if (partner == null)
            {
                this.initView();
                return;
            }
            BaseApp.GetApp().StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partner.detail.icon, delegate(Texture2D tex_)
            {
                this.partnerIcon.mainTexture = tex_;
            }));
            this.partnerLv.text = "Lv." + partner.lv;
            this.partnerLv.gameObject.SetActive(true);
            this.yoyoTypeIcon.gameObject.SetActive(true);
            TeldatiaModuleManager.guiModule.ChangeSprite(this.yoyoTypeIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);
            this.stars.gameObject.SetActive(true);
            // The star widget gets the rank ceiling and the current star rank, and the grid is
            // then laid out again.
            this.stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partner.detail.rankMax, partner.starRank);
            this.starGrid.Reposition();
            this.SetUsingStatus(isUsing);
            
        }

        /// <summary>
        /// The in-use path disables the button. Passing false restores the colours and enables the
        /// button again.
        /// </summary>
        private void SetUsingStatus(bool isUsing)
        {

            usingUI.SetActive(isUsing);
            // In use, the icon, level, job icon and stars are tinted to (130,130,130). Otherwise
            // they are white.
            UnityEngine.Color c = UnityEngine.Color.white;
            if (isUsing)
            {
                c = this.usingColor;
            }
            this.buttonPartner.GetComponent<UIButton>().enabled = !isUsing;
            this.partnerIcon.color = this.partnerLv.color = this.yoyoTypeIcon.color = c;
            this.stars.SetStarColor(c);
        }

        public void ButtonPartner_OnClick()
        {
            // Sends 0 as the id when the slot is empty.
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.PartnerView, this.partnerId));
        }
    }
}
