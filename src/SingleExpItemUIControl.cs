    /*
     * Displays one experience item from the bag as a selectable tile in a partner level-up panel.
     * Taps and long presses on the tile or its decrease button call the panel's UseItem and
     * UnuseItem with the item ID, while IncreaseUsedAmount, DecreaseUsedItemAmount and ResetAmount
     * update the tile's own count and label. SetItemID must be called first, since it sets the
     * item and panel that every handler uses.
     */
    using Packet;
    using System.Collections;
    using UnityEngine;

    public class SingleExpItemUIControl : MonoBehaviour
    {
        private Packet.Pack item;
        private int usedAmount = 0;
        private bool isBonus = false;

        [SerializeField] private UITexture itemIcon;
        [SerializeField] private UIButton button;
        [SerializeField] private UILabel itemAmount;
        [SerializeField] private LongPressListener longPressListener;
        [SerializeField] private GameObject decreaseButton;
        [SerializeField] private LongPressListener decreaseLongPressListener;
        [SerializeField] private GameObject bonusHint;

        private UpPartnerLvUIControl upPartnerLvUI;

        public Pack ITEM { get { return item; } }
        public int USED_AMOUNT { get { return usedAmount; } }

        /// <summary>
        /// Looks up the bag entry for the item ID; a negative entry id destroys the tile at once
        /// and returns, leaving the panel reference unset.
        /// </summary>
        public void SetItemID(long itemID_, UpPartnerLvUIControl upPartnerLvUI_, bool isBonus_)
        {
            item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemID_);

            if (item.id < 0)
            {
                DestroyImmediate(this.gameObject);
                return;
            }

            upPartnerLvUI = upPartnerLvUI_;
            isBonus = isBonus_;
            UpdateContent();
        }

        private void UpdateContent()
        {
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(item.detail.spriteName, (Texture2D tex_) =>
            {
                itemIcon.mainTexture = tex_;
            }));

            button.normalSprite = item.detail.spriteName;
            button.hoverSprite = item.detail.spriteName;
            button.pressedSprite = item.detail.spriteName;
            button.disabledSprite = item.detail.spriteName;
            // White text shows the owned amount; once items are chosen the label switches to
            // yellow used/owned, for example 3/10.
            itemAmount.text = "[FFFFFF]" + item.amount.ToString();
            bonusHint.SetActive(isBonus);

            // Each listener event gets the OnClickedToDo overload whose signature matches its
            // delegate: the single-argument one for a tap, the press-state one for a long press.
            longPressListener.onClick += OnClickedToDo;
            longPressListener.onLongPress += OnClickedToDo;
            decreaseLongPressListener.onClick += OnDecreaseClickedToDo;
            decreaseLongPressListener.onLongPress += OnDecreaseClickedToDo;
        }

        public void SwicthCannotSelectHint(bool isSelected_)
        {
        }

        private void OnClickedToDo(GameObject go_)
        {
            upPartnerLvUI.UseItem(item.itemId);
        }

        /// <summary>
        /// Press down restarts the repeating loop, stopping any running copy first so only one loop
        /// runs; release stops it. The string names must match the coroutine method names.
        /// </summary>
        private void OnClickedToDo(GameObject go_, bool isPress_)
        {
            if (isPress_ == true)
            {
                StopCoroutine("LongPressToDo");
                StartCoroutine("LongPressToDo", go_);
            }
            else
                StopCoroutine("LongPressToDo");
        }

        /// <summary>
        /// Uses one item every 0.1 seconds while held, starting immediately, so holding about 0.35
        /// seconds gives four uses; it ends early when the panel shows a message or usedAmount
        /// reaches the owned amount.
        /// </summary>
        private IEnumerator LongPressToDo(GameObject go_)
        {
            while (this.gameObject != null)
            {
                if (this.gameObject == null)
                    break;

                if (upPartnerLvUI.isMessageShowing == true)
                    break;

                OnClickedToDo(go_);

                if (usedAmount == item.amount)
                    break;

                yield return new WaitForSeconds(0.1f);
            }
        }

        private void OnDecreaseClickedToDo(GameObject go_)
        {
            upPartnerLvUI.UnuseItem(item.itemId);
        }

        private void OnDecreaseClickedToDo(GameObject go_, bool isPress_)
        {
            if (isPress_ == true)
            {
                StopCoroutine("DecreaseLongPressToDo");
                StartCoroutine("DecreaseLongPressToDo", go_);
            }
            else
                StopCoroutine("DecreaseLongPressToDo");
        }

        private IEnumerator DecreaseLongPressToDo(GameObject go_)
        {
            while (this.gameObject != null)
            {
                if (this.gameObject == null)
                    break;

                if (upPartnerLvUI.isMessageShowing == true)
                    break;

                OnDecreaseClickedToDo(go_);

                // Stops once no items remain selected, the lower-bound counterpart of the check in
                // LongPressToDo.
                if (usedAmount <= 0)
                    break;

                yield return new WaitForSeconds(0.1f);
            }
        }

        public void IncreaseUsedAmount()
        {
            usedAmount++;
            itemAmount.text = "[FFFF00]" + usedAmount + "/" + item.amount;

            // The decrease button appears as soon as at least one item is selected and hides again
            // at zero.
            if (usedAmount > 0)
                decreaseButton.SetActive(true);
        }

        public void DecreaseUsedItemAmount()
        {
            usedAmount--;
            itemAmount.text = "[FFFF00]" + usedAmount + "/" + item.amount;

            if (usedAmount <= 0)
                decreaseButton.SetActive(false);
        }

        public void ResetAmount()
        {
            itemAmount.text = "[FFFFFF]" + item.amount.ToString();
            usedAmount = 0;
            decreaseButton.gameObject.SetActive(false);
        }

        public void Destroy()
        {
            DestroyImmediate(this.gameObject);
        }
    }
