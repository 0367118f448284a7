/*
 * Detail panel for the selected bag item. UpdateData shows name and description and activates one
 * action button chosen by the item's type code. nowButtenType records that type, and ShowWindows
 * later switches on it to open the matching window: use, demand box, material hints or gem
 * synthesis. ClearData empties the texts, hides every button and the texture icon, and deactivates
 * the panel.
 */
using UnityEngine;

public class PackItemContent : UIGetSaveData {
    /// <summary>
    /// Item type codes compared with detail.type.
    /// </summary>
    private const int TypeClearStamin = 15;
    private const int TypeEquip = 4;
    private const int TypeMaterial = 6;
    private const int TypeTreasureSlice = 7;
    private const int TypeGemUp = 3;
    private const int NullItemType = -1;

    /// <summary>
    /// Indexes into UsedButton; GemUpWindowIndex indexes UsedWindow instead.
    /// </summary>
    private const int UseButton = 0;
    private const int ConfirmButton = 1;
    private const int GetButton = 2;
    private const int GemUpWindowIndex = 3;

    /// <summary>
    /// Effect codes compared with detail.effect.
    /// </summary>
    private const int EffectTreasureChest = 18;
    private const int EffectDemandBox = 23;

    [Tooltip("圖示")]
    public UISprite Icon;
    [Tooltip("名字")]
    public UILabel ItemName;
    [Tooltip("描述")]
    public UILabel Description;
    [Tooltip("使用按鈕")]
    public GameObject[] UsedButton;
    [Tooltip("跳窗")]
    public GameObject[] UsedWindow;
    [Tooltip("TextureIcon")]
    public UITexture TextureIcon;

    private int nowButtenType;
    private Packet.Pack thisItem;

    public override void ClearData(){
        SetupText(ItemName, string.Empty);
        SetupText(Description, string.Empty);
        if (UsedButton != null) {
            CloseAllButton();
        }


        if (TextureIcon != null) {
            TextureIcon.gameObject.SetActive(false);
        }

        // Clearing also hides the whole panel.
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
    }

    public override void UpdateData() {
        thisItem = (Packet.Pack)saveObj;

        if (thisItem == null) {
            ClearData();
            return;
        }
        
        SetupText(ItemName, thisItem.detail.name);
        SetupText(Description, thisItem.detail.packDescription);

        // A different type closes all buttons, which resets nowButtenType to -1 so ShowButton then
        // treats the type as new.
        if (thisItem.detail.type != nowButtenType) {
            CloseAllButton();
        }
        ShowButton(thisItem.detail.type);
    }

    private void SetupText(UILabel iLabel, string iText) {
        if (iLabel != null) {
            iLabel.text = iText;
        }
    }

    private void ShowButton(int type) {
        // The same type returns at once; types outside the switch, such as TypeGemUp, activate no
        // button but are still recorded, so ShowWindows can act on them.
        if (nowButtenType != type) {
            switch (type) {
                case TypeClearStamin:
                    UsedButton[UseButton].SetActive(true);
                    break;
                case TypeEquip:
                    UsedButton[ConfirmButton].SetActive(true);
                    break;
                case TypeMaterial:
                case TypeTreasureSlice:
                    UsedButton[GetButton].SetActive(true);
                    break;
            }
            nowButtenType = type;
        } else {
            return;
        }
    }


    private void CloseAllButton() {
        for (int i = 0;i < UsedButton.Length;i++) {
            UsedButton[i].SetActive(false);
        }
        nowButtenType = NullItemType;
    }

    public void ShowWindows() {
        switch (nowButtenType) {
            case TypeClearStamin:
                // A treasure chest with a nonzero value2 opens the use window in its key layout.
                if (thisItem.detail.effect == EffectTreasureChest && thisItem.detail.value2 != 0 ) {//表示需要鑰匙
                    UseItemWindow.OpenByResources(thisItem,true);
                } else if (thisItem.detail.effect==EffectDemandBox){
                    DemandBoxFrontView.OpenByResources(thisItem);
                } else {
                    UseItemWindow.OpenByResources(thisItem);
                }
                break;
            case TypeEquip:
                GetEquipMaterialHintWindow.OpenByResources(thisItem.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
                break;
            case TypeMaterial:
            case TypeTreasureSlice:
                GetEquipMaterialHintWindow.OpenByResources(thisItem.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
                break;
            case TypeGemUp:
                // Without a forging recipe or result gem, only a message is shown.
                if (thisItem.detail.forgingId == null || thisItem.detail.forgingEquip == null) {//跳出無法強化
                    FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("GEM_SYNTHESIS_REACHED_THE_LIMIT"));
                    return;
                } else {
                    // usedItem is assigned before SetActive because GemUpWindow.OnEnable reads it
                    // when the window activates.
                    UsedWindow[GemUpWindowIndex].GetComponent<GemUpWindow>().usedItem = thisItem;
                    UsedWindow[GemUpWindowIndex].SetActive(true);
                }
                break;
            default:

                break;

        }
    }
}
