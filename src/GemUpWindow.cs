/*
 * Drives the gem synthesis window: the source gem, the gem it turns into and three materials with
 * held and needed counts. OnEnable rebuilds everything from usedItem, or from the previous source
 * gem if usedItem is null. GetMaterialPack fills the material arrays and counts each shortfall in
 * canSynthesis, and the use button is shown only when that count is zero. SynthesisResult either
 * plays the result effect and then calls OnEnable again to refresh the counts, or clears the
 * result and material slots and shows a failure message.
 */
using UnityEngine;
using System.Collections;
using Packet;

public class GemUpWindow : FrontView {
    /// <summary>
    /// canSynthesis counts materials that are short; this value (zero) means nothing is missing.
    /// </summary>
    private const int GemUpCanOk = 0;
    private const int GemUpMaterialCount = 3;
    private const int FirstMaterial = 0;
    private const int SecondMaterial = 1;
    private const int ThirdMaterial = 2;
    private const string BagDefaultIcon = "ImgIcon_000";
    private const float GemSynthesisAnimationTime = 1.5f;

    [Tooltip("合成前圖示")]
    public UITexture AgoIcon;
    public UILabel AgoName;
    public UILabel AgoNeedAmount;

    private int AgoAmount;
    private Pack AgoItem;
    
    [Tooltip("合成後圖示")]
    public UITexture AfterIcon;
    public UILabel AfterName;
    private ItemData AfterItem;
    public UILabel AfterAmount;

    public UITexture[] MaterialIcon;
    public UILabel[] MaterialName;
    public UILabel[] MaterialAmount;

    public GameObject ResultObject;

    public UIButton useButton;

    public BagWindow Bag;

    /// <summary>
    /// Set by the caller before the window is activated, because OnEnable reads it right away.
    /// </summary>
    public Pack usedItem;

    /// <summary>
    /// Sized 3 to match GemUpMaterialCount; index i holds forging material i+1.
    /// </summary>
    private ItemData[] MaterialItem = new ItemData[3];
    private int[] MaterialNeedAmount = new int[3];
    private int[] MaterialHaveAmount = new int[3];
    private int canSynthesis = GemUpCanOk;

    public bool CanSynthesis {
        get {
            if (canSynthesis == GemUpCanOk) {
                return true;
            } else {
                return false;
            }
        }
    }
    
    public void OpenByScene() {
        Open();
    }

    void OnEnable() {
        ResultObject.SetActive(false);

        // The count is reset before recounting, or shortfalls from an earlier opening would keep
        // the button hidden.
        canSynthesis = GemUpCanOk;

        // If nothing new was assigned, the previous source gem is shown again; this is what the
        // refresh after the result effect relies on.
        if (usedItem != null) {
            AgoItem = usedItem;
        }
            
        AfterItem = AgoItem.detail.forgingEquip;
            
        Bag.SetBagIcon(AgoItem.detail.spriteName, AgoIcon);
        AgoName.text = AgoItem.detail.name.ToString();
        if (TeldatiaModuleManager.dataModule.bagService.FindByItemId(AgoItem.detail.id).amount > 0) {
            // NGUI color tags: shows 1/1 when at least one source gem is held, otherwise a red 0
            // over 1.
            AgoNeedAmount.text = "[240000]1/1[-]";
        } else {
            AgoNeedAmount.text = "[FF0000]0[-][240000]/1[-]";
        }
            
        Bag.SetBagIcon(AfterItem.spriteName, AfterIcon);
        AfterName.text = AfterItem.name.ToString();
        AfterAmount.text = TeldatiaModuleManager.dataModule.bagService.FindByItemId(AfterItem.id).amount.ToString();

        // GetMaterialPack must run first because it fills MaterialItem, which ShowMaterialPack
        // reads.
        GetMaterialPack(AgoItem);
        ShowMaterialPack();

        if (useButton != null) {
            useButton.gameObject.SetActive(CanSynthesis);
        }
    }

    private void GetMaterialPack(Pack Item) {
        for (int i = 0; i < GemUpMaterialCount; i++) {
            // Maps each index to forgingMaterials1, 2 or 3; the loop bound keeps the index at 0 to
            // 2.
            switch (i) {
                case FirstMaterial:
                    MaterialItem[i] = Item.detail.forgingId.forgingMaterials1;
                    MaterialNeedAmount[i] = Item.detail.forgingId.forgingAmount1;
                    MaterialHaveAmount[i] = TeldatiaModuleManager.dataModule.bagService.FindByItemId(MaterialItem[i].id).amount;
                    break;
                case SecondMaterial:
                    MaterialItem[i] = Item.detail.forgingId.forgingMaterials2;
                    MaterialNeedAmount[i] = Item.detail.forgingId.forgingAmount2;
                    MaterialHaveAmount[i] = TeldatiaModuleManager.dataModule.bagService.FindByItemId(MaterialItem[i].id).amount;
                    break;
                case ThirdMaterial:
                    MaterialItem[i] = Item.detail.forgingId.forgingMaterials3;
                    MaterialNeedAmount[i] = Item.detail.forgingId.forgingAmount3;
                    MaterialHaveAmount[i] = TeldatiaModuleManager.dataModule.bagService.FindByItemId(MaterialItem[i].id).amount;
                    break;
                default:
                    TeldatiaDebug.Log("數量出錯摟:" + i);
                    break;
            }

            // When a material is the same item as the source gem, one held copy is the gem being
            // upgraded, so only held minus one counts. For example, holding 3 with 2 needed gives
            // 2 usable and shows "2/2".
            if(MaterialItem[i].id == AgoItem.detail.id) {
                int usableAmount = MaterialHaveAmount[i] - 1;
                if(usableAmount < 0) {
                    usableAmount = 0;
                }

                if (usableAmount < MaterialNeedAmount[i]) {
                    MaterialAmount[i].text = "[FF0000]" + usableAmount.ToString() + "[-][002D53]/" + MaterialNeedAmount[i].ToString() + "[-]";
                    // Each short material adds one, so CanSynthesis turns false.
                    canSynthesis++;
                } else {
                    // When there is enough, the text shows needed/needed rather than the amount
                    // held.
                    MaterialAmount[i].text = "[002D53]" + MaterialNeedAmount[i].ToString()  +  "/"+ MaterialNeedAmount[i].ToString() + "[-]";
                }
            }
            else if (MaterialHaveAmount[i] < MaterialNeedAmount[i]) {
                MaterialAmount[i].text = "[FF0000]" + MaterialHaveAmount[i].ToString() + "[-]/" + MaterialNeedAmount[i].ToString();
                canSynthesis++;
            } else {
                MaterialAmount[i].text = "[002D53]" + MaterialNeedAmount[i].ToString() + "/" + MaterialNeedAmount[i].ToString() + "[-]";
            }
        }
    }

    private void ShowMaterialPack() {
        for (int i = 0; i < GemUpMaterialCount; i++) {
            Bag.SetBagIcon(MaterialItem[i].spriteName, MaterialIcon[i]);
            MaterialName[i].text = MaterialItem[i].name;
        }
    }

    private void ClearAgoGemUi() {
        Bag.SetBagIcon(BagDefaultIcon, AgoIcon);
        AgoName.text = " ";
        AgoNeedAmount.text = string.Empty;
    }

    private void ClearAfterGemUi() {
        Bag.SetBagIcon(BagDefaultIcon, AfterIcon);
        AfterName.text = " ";
    }

    private void ClearAllMaterialUi() {
        for (int i = 0; i < GemUpMaterialCount; i++) {
            Bag.SetBagIcon(BagDefaultIcon, MaterialIcon[i]);
            MaterialName[i].text = " ";
            MaterialAmount[i].text = " ";
        }
    }

    public void SynthesisResult(bool result = true) {
        // The button is hidden whatever the outcome; on success the refresh in OnEnable shows it
        // again only if materials still suffice.
        useButton.gameObject.SetActive(false);
        if (result) {
            StartCoroutine(resultAnimation());
        } else {
            ClearAllMaterialUi();
            ClearAfterGemUi();
            TeldatiaModuleManager.guiModule.ShowPopupTextEffect(TeldatiaModuleManager.dataModule.GetGameText("GEM_SYNTHESIS_FAILURE"));
        }
    }

    IEnumerator resultAnimation() {
        ResultObject.SetActive(true);
        TeldatiaModuleManager.audioMoule.PlaySE("se_get_02");
        yield return new WaitForSeconds(GemSynthesisAnimationTime);
        // Calling OnEnable again hides the result effect and recomputes counts and the button for
        // the same source gem.
        OnEnable();
    }
}
