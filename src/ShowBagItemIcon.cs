/*
 * Renders one bag slot from the Pack held in saveObj. UpdateData clears the slot when there is no
 * pack; otherwise it refreshes the display and turns on the red-dot hint when the pack reports it
 * can be used. If the pack's id differs from nowId, UpdateShowValue redraws the icon, slice
 * marker, full-stack effect and new-item tag; if not, it refreshes only the amount. An amount at
 * or above the item's limit counts as full for the number sprite, effect and background.
 */
using UnityEngine;

public class ShowBagItemIcon : UIGetSaveData {
    public UISprite ItemIcon;
    [Tooltip("數量圖型字")]
    public ShowNumberBySprite NumberSprite;
    [Tooltip("數量文字")]
    public UILabel NumberLabel;
	[Tooltip("數量最大效果")]
	public GameObject AmountMaxEffect;
    [Tooltip("新道具標籤")]
    public GameObject NewIcon;
    [Tooltip("正常外框")]
    public GameObject DefaultBackground;
    [Tooltip("數量滿時外框")]
    public GameObject MaxBackground;
    [Tooltip("碎片的ICON")]
    public GameObject SliceIcon;
    [Tooltip("道具ICON")]
    public UITexture UITextureIcon;
    [Tooltip("紅點提示")]
    public GameObject HintObject;

    private long nowId = -1L;

    [ContextMenu("更新資料")]
    public override void UpdateData() {
        // A non-null saveObj that is not a Pack throws here; a null one clears the slot.
        Packet.Pack pack = (Packet.Pack)saveObj;
        if (pack == null) {           
            ClearData();
            return;
        }
        UpdateShowValue(pack);

        HintObject.SetActive(pack.CanUse());
    }

    private void UpdateShowValue(Packet.Pack item) {
        if (nowId != item.id) {
            //item icon
            if (ItemIcon != null) {
                ItemIcon.gameObject.SetActive(true);
            }

            TeldatiaNGUITools.SetSliceIcon(SliceIcon, item.detail);

            UpdateAmount(item);
            //數量最大效果
			if (AmountMaxEffect != null) {
				AmountMaxEffect.SetActive(item.amount >= item.detail.limit);				 
			}

            //是否為新道具
            if (NewIcon != null) {
                // BagManager decides whether the item is new; the tag mirrors that.
                bool IsNewItem = BagManager.Instance.IsNewItem(item.itemId);
                if (IsNewItem) {
                    NewIcon.SetActive(true);
                }
                else {
                    NewIcon.SetActive(false);
                }
            }
        }
		else {
			UpdateAmount(item);
		}
    }

    private void UpdateAmount(Packet.Pack item) {
		//數量
		if (NumberSprite != null) {
			NumberSprite.gameObject.SetActive(true);
			// The second argument marks a full stack, for example 99 of a 99 limit.
			NumberSprite.SetupValue(item.amount, item.amount >= item.detail.limit);
		}

		if (NumberLabel != null) {
			NumberLabel.text = item.amount.ToString();
		}

		// The full-stack frame is toggled only when both frames are assigned; DefaultBackground
		// itself is not changed.
		if (DefaultBackground != null && MaxBackground != null) {
			bool isOverFlow = item.amount >= item.detail.limit;
			MaxBackground.SetActive(isOverFlow);
		}
    }

    /// <summary>
    /// Clicking hides the new-item tag on this slot.
    /// </summary>
    private void OnClick() {
        if (NewIcon != null) {
           if (NewIcon.activeInHierarchy) {
               NewIcon.SetActive(false);
           }
        }
    }

    public override void ClearData() {
        if (ItemIcon != null) {
            ItemIcon.gameObject.SetActive(false);
        }
        if (NumberSprite != null) {            
            NumberSprite.gameObject.SetActive(false);
        }
        if (NumberLabel != null) {
            NumberLabel.text = string.Empty;
        }
		if (AmountMaxEffect != null) {
			AmountMaxEffect.SetActive(false);				 
		}
        if (NewIcon != null) {
            NewIcon.SetActive(false);
        }
        if (SliceIcon != null) {
            SliceIcon.SetActive(false);
        }
    }
}
