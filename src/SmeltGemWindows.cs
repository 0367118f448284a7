/*
 * A popup for synthesizing targetGem from its previous-tier gem plus materials. OnEnable clears
 * every field, then fills them only when mainView and targetGem are set and a previous tier
 * exists. The fields show held amounts, requirements and whether synthesis is possible. OnSmeltGem
 * checks the limit and the materials, then calls the manager's GemSynthesis with the base gem's
 * pack. On success it plays an effect, refreshes the fields and flags the window so that closing
 * it refreshes the main list.
 */
using System.Collections;
using UnityEngine;

public class SmeltGemWindows : FrontView
{
    #region Variable
    [Tooltip("目標寶石")]
    public UITexture targetGemIcon;
    public UILabel targetGemName, targetGemAmount, targetGemCanSmeltAmount, targetGemAbility;
  
    [Tooltip("基底寶石")]
    public UITexture basicGemIcon;
    public UILabel basictGemName, basictGemNeedAmount;
	public SmeltMaterialController basicGemController;

    [Tooltip("合成素材")]
    public UITexture[] materialIcon;
    public UILabel[] materialName, materialNeedAmount;
	public SmeltMaterialController[] materialControllers;

    public SmeltGemController mainView;

    public GameObject ResultObject;
    public UIButton useButton;

    /// <summary>
    /// This must be assigned before the window is enabled, because OnEnable reads it at that point.
    /// </summary>
    [HideInInspector]
    public ItemData targetGem;
   
    /// <summary>
    /// Becomes true only after a successful synthesis. CleanUI resets it on every enable.
    /// </summary>
    bool isSmeltGem;
    #endregion

    #region Public
    public void OpenByScene()
    {
        Open();
    }
    #endregion

    // Private  -----------------------------------------------------------

    #region Private
    void OnEnable()
    {
        // Clearing first means a window without a valid target or previous tier stays blank, with
        // the use button disabled.
        CleanUI();

        if (mainView == null || targetGem == null)
        {
            return;
        }

        if (targetGem.IsGemEvolutionAgo() == null)
        {
            return;
        }

        SetUI();
    }

    void SetUI()
    {
        mainView.SetGemIcon(targetGem.spriteName, targetGemIcon);
        targetGemName.text = targetGem.name;
        targetGemAmount.text = TeldatiaModuleManager.dataModule.bagService.FindByItemId(targetGem.id).amount.ToString();
        targetGemCanSmeltAmount.text = targetGem.IsGemEvolutionAgo().IsGemCanSynthesisAmount().ToString();
        targetGemAbility.text = targetGem.IsGemAbilityData();

        ItemData _gemEvolutionAgo = targetGem.IsGemEvolutionAgo();
        mainView.SetGemIcon(_gemEvolutionAgo.spriteName, basicGemIcon);
        basictGemName.text = _gemEvolutionAgo.name;

        int _basicAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(_gemEvolutionAgo.id).amount;
        // The base gem always needs exactly one. With 0 held it shows a red 0/1; with any positive
        // amount, for example 3, it shows 1/1.
        string _basictAmountText = _basicAmount == 0 ? string.Format("[FF0000]0[-][240000]/1[-]") : string.Format("[240000]1/1[-]");
        basictGemNeedAmount.text = _basictAmountText;
		basicGemController.SetItemData(_gemEvolutionAgo);

        Packet.ItemAmount[] _gemList = _gemEvolutionAgo.IsGemMaterialToItemAmount();

        // The material, icon and controller arrays need at least as many slots as there are
        // materials, or the indexing throws.
        for (int i = 0; i < _gemList.Length; i++)
        {
            mainView.SetGemIcon(_gemList[i].item.spriteName, materialIcon[i]);

            materialName[i].text = _gemList[i].item.name;

            // Bag entries are paired with the material list by index. When a material is the base
            // gem itself, one unit is reserved as the base, so 3 held shows 2.
            int _materialAmount = _gemEvolutionAgo.IsGemMaterialInBag()[i].amount;

            if (_gemEvolutionAgo.id == _gemEvolutionAgo.IsGemMaterialInBag()[i].detail.id)
            {
                _materialAmount -= 1;
            }

            // Any positive amount is shown in dark text even when it is below the need, for
            // example 2/4. Zero or less shows a red 0.
            string _materialAmountText = _materialAmount > 0 ? string.Format("[240000]{0}/{1}[-]", _materialAmount, _gemList[i].amount) : "[FF0000]0[-][240000]/ " + _gemList[i].amount + "[-]";

            materialNeedAmount[i].text = _materialAmountText;
			materialControllers[i].SetItemData(_gemList[i].item);
        }

        useButton.isEnabled = _gemEvolutionAgo.IsGemMaterialEnoughIncludeBasic();
    }
    #endregion

    // Private  -----------------------------------------------------------

    #region Private
    public void OnSmeltGem()
    {
        if (targetGem == null)
        {
            return;
        }

        if (mainView == null)
        {
            return;
        }
      
        var _targetPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(targetGem.id);

        // A full stack blocks the request before the manager is called. For example, 99 held with
        // a limit of 99 is blocked.
        if (_targetPack.amount >= targetGem.limit)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("GEM_FULL_OF_AMOUNT"));
            return;
        }

        var _pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(targetGem.IsGemEvolutionAgo().id);

        // The button is disabled before the material check. On a shortage, or a server error, it
        // stays disabled until SetUI runs again.
        useButton.isEnabled = false;

        if (!_pack.IsGemMaterialEnoughIncludeBasic())
        {
            var _dataModule = TeldatiaModuleManager.dataModule;
            NewMessageWindow.Basic(_dataModule.GetGameText("GEM_TITLE"), _dataModule.GetGameText("GEM_AMOUNT_NOT_ENOUGH"));
            return;
        }

        // The callback runs only on a successful reply, so the effect and the refresh never follow
        // an error.
        mainView.manager.GemSynthesis(_pack, () =>
            {
                StartCoroutine(resultAnimation());
            });
    }

    IEnumerator resultAnimation()
    {
        ResultObject.SetActive(true);
        // The flag is set before the effect starts, so closing the window during the 1.5 s
        // effect still refreshes the list.
        isSmeltGem = true;
        TeldatiaModuleManager.audioMoule.PlaySE("se_get_02");
        // SetUI runs after the bag update, so the counts reflect the new amounts.
        SetUI();

        yield return new WaitForSeconds(1.5f);
        ResultObject.SetActive(false);
    }

    void CleanUI()
    {
        targetGemIcon.mainTexture = null;
        targetGemName.text = string.Empty;
        targetGemAmount.text = string.Empty;
        targetGemCanSmeltAmount.text = string.Empty;
        targetGemAbility.text = string.Empty;

        basicGemIcon.mainTexture = null;
        basictGemName.text = string.Empty;
        basictGemNeedAmount.text = string.Empty;
		basicGemController.ClearItemData();

        for (int i = 0; i < materialIcon.Length; i++)
        {
            materialIcon[i].mainTexture = null;
            materialName[i].text = string.Empty;
            materialNeedAmount[i].text = string.Empty;
			materialControllers[i].ClearItemData();
        }

        ResultObject.SetActive(false);
        useButton.isEnabled = false;
        isSmeltGem = false;
    }

    /// <summary>
    /// The main list is refreshed on close only when a synthesis succeeded while the window was
    /// open.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        if (isSmeltGem)
        {
            mainView.ResetList();
        }
    }
    #endregion
}
