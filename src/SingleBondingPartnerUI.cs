    /*
     * Shows one bonding partner slot with portrait, job icon and level, grey or hinted as
     * unavailable when the partner is locked or not owned, and a click that opens a hint window
     * for the partner's slice item.
     */
    using UnityEngine;

    public class SingleBondingPartnerUI : MonoBehaviour
    {
        private PartnerData partnerData = null;
        [SerializeField] private UITexture bondingPartnerIcon;
        [SerializeField] private UISprite bondingPartnerJobIcon;
        [SerializeField] private UILabel bondingPartnerLv;
        [SerializeField] private GameObject unavailableHint;
        [SerializeField] private UIButton button;

        /// <summary>
        /// Null data hides the slot and drops the click handler before any texture load; a locked
        /// partner clears job icon and level, shows the hint and drops the handler, but still loads
        /// the default portrait.
        /// </summary>
        public void SetBondingPartner(PartnerData partnerData_)
        {
            partnerData = partnerData_;
            Packet.Partner partner_ = null;
            string spriteName_ = "ImgHeroIcon_000";

            if (partnerData != null)
            {
                this.gameObject.SetActive(true);
                if (LockedPartnerIDManager.LockedPartnerIDs.Contains(partnerData.id) == false)
                {
                    partner_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData.id);

                    // An icon of "-1" keeps the default sprite name.
                    if (partnerData.icon != "-1")
                        spriteName_ = partnerData.icon;

                    GUIModule.SetSprite(bondingPartnerJobIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
                    unavailableHint.SetActive(spriteName_ == "-1");
                    // partner_ stays null when the player does not own this partner, which hides
                    // the job icon, leaves the level blank and tints the portrait grey.
                    bondingPartnerJobIcon.gameObject.SetActive(partner_ != null);
                    bondingPartnerLv.text = string.Empty;

                    if (partner_ != null)
                        bondingPartnerLv.text = "Lv." + partner_.lv.ToString();

                    EventDelegate.Set(button.onClick, OnButtonClickedToDo);
                }
                else
                {
                    bondingPartnerJobIcon.spriteName = string.Empty;
                    bondingPartnerLv.text = string.Empty;
                    unavailableHint.SetActive(true);
                    EventDelegate.Remove(button.onClick, OnButtonClickedToDo);
                }
            }
            else
            {
                this.gameObject.SetActive(false);
                EventDelegate.Remove(button.onClick, OnButtonClickedToDo);
                return;
            }

            // The texture loads asynchronously on ViewManager's coroutine runner; the callback
            // uses the captured partner_, giving white for an owned partner and grey otherwise.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(spriteName_, (Texture2D tex_) =>
            {
                bondingPartnerIcon.mainTexture = tex_;
                bondingPartnerIcon.color = partner_ != null ? Color.white : Color.gray;
            }));
        }

        private void OnButtonClickedToDo()
        {
            if (partnerData == null)
                return;

            // Without a slice item there is nothing to show, so the click does nothing.
            if (partnerData.sliceItem == null)
                return;

            GetEquipMaterialHintWindow.OpenByResources(partnerData.sliceItem, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
        }
    }
