/*
 * Lets the player pick a partner to cleanse one grid cell. OpenByResources reuses or loads the
 * window. OpenByScene stores the callback and grid index, loads partners at or above CLEANSING_LV
 * and the list of partner ids in use, resets the scroll, shows the cost and builds the rows one
 * per frame. Choosing a row confirms at once: OnSelect_Partner calls OnClick_Confirm, which closes
 * the window and passes the partner's detail id to the callback. The one-touch button runs the
 * service's StartOneTouchCleansing for the stored cell and closes the window when that confirms.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class AngelEyeSelectCleansingPartnerWindow : FrontView {
    private List<Packet.Partner> partnerList;
    private List<long> cleansingPartnerList;
    private Packet.Partner partner;
    private System.Action<long> onClickResFunc;

    /// <summary>
    /// Cell index passed in at open and given to the one-touch cleansing call.
    /// </summary>
    private int gridIndex;

    [SerializeField]
    private UIButton confirmButton;

    [SerializeField]
    private UIPanel partnerItemListPanel;

    [SerializeField]
    private UIScrollBar partnerItemListScrollBar;

    [SerializeField]
    private UIGrid partnerItemGrid;

    [SerializeField]
    private GameObject originPartnerItemPrefab;

    [SerializeField]
    private UILabel tipText;

    [SerializeField]
    private UILabel startCleansingCostAmountText;

    [SerializeField]
    private GameObject startCleansingCostPane;

    [SerializeField]
    private UIButton oneTouchSetButton;

    /// <summary>
    /// Row pool. It grows to the partner count, is never shrunk, and unused rows stay hidden.
    /// </summary>
    private List<AngelEyeSelectCleansingPartnerItem> partnerItemList;

    private static AngelEyeSelectCleansingPartnerWindow inst;

    void Awake() {
        inst = this;
    }

    public static void OpenByResources(System.Action<long> _onClickResFunc, int _gridIndex) {
        if (inst == null) {
            GetFrontView<AngelEyeSelectCleansingPartnerWindow>(
                (AngelEyeSelectCleansingPartnerWindow selectCleansingPartnerWin) => {
                    selectCleansingPartnerWin.OpenByScene(_onClickResFunc, _gridIndex);
                }
            );
        } else {
            inst.OpenByScene(_onClickResFunc, _gridIndex);
        }
    }

    private void OpenByScene(System.Action<long> _onClickResFunc, int _gridIndex) {
        onClickResFunc = _onClickResFunc;
        gridIndex = _gridIndex;

        GetData();

        SetConfirmButton(false);
        this.Open();

        // Scrolls the list back to the top on each open.
        partnerItemListScrollBar.value = 0f;
        partnerItemListPanel.transform.localPosition = Vector3.zero;
        partnerItemListPanel.clipOffset = Vector2.zero;

        startCleansingCostAmountText.text = Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT.ToString();
        // The cost pane is hidden when the cost constant is zero or less.
        startCleansingCostPane.SetActive(Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT > 0);

        StartCoroutine(SetPartnerList());
        // The confirm button is hidden because choosing a row confirms directly.
        confirmButton.gameObject.SetActive(false);
    }

    private void GetData() {
        partnerList = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => x.lv >= Constants.AngelEyeConst.CLEANSING_LV).ToList();
        cleansingPartnerList = TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingPartnerList();
    }

    private void SetConfirmButton(bool isActive) {
        confirmButton.isEnabled = isActive;
        confirmButton.SetState(isActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }

    private IEnumerator SetPartnerList() {
        partnerItemGrid.gameObject.SetActive(false);

        if (partnerItemList == null) {
            partnerItemList = new List<AngelEyeSelectCleansingPartnerItem>();
        }

        // With no eligible partners, the tip shows the level needed, one-touch is disabled and the
        // grid stays hidden.
        if (partnerList == null || partnerList.Count <= 0) {
            tipText.text = TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_NONE_CLEANSING_PARTNER_TIP_TEXT", Constants.AngelEyeConst.CLEANSING_LV);
            oneTouchSetButton.isEnabled = false;
            yield break;
        }
        // Compares counts only. For example, 5 eligible partners with 2 ids in use enables
        // one-touch, while 3 and 3 disables it.
        oneTouchSetButton.isEnabled = partnerList.Count > cleansingPartnerList.Count;

        tipText.text = string.Empty;
        // For example, 4 partners and 6 pooled rows give -2, so nothing is created and rows 4 and
        // 5 stay hidden.
        int addCount = partnerList.Count - partnerItemList.Count;
        if (addCount > 0) {
            while (addCount > 0) {
                partnerItemList.Add(CreateUtils.CreateByPrefab<AngelEyeSelectCleansingPartnerItem>(originPartnerItemPrefab, partnerItemGrid.transform, true));
                addCount--;
            }
        }
        for (int i = 0; i < partnerItemList.Count; i++) {
            partnerItemList[i].name = typeof(AngelEyeSelectCleansingPartnerItem).Name + i.ToString();
            partnerItemList[i].gameObject.SetActive(false);
        }

        partnerItemGrid.gameObject.SetActive(true);
        partnerItemListPanel.depth = panel.depth + 1;

        for (int i = 0; i < partnerItemList.Count; i++) {
            if (i >= partnerList.Count) {
                continue;
            }

            // Rows are filled one per frame. A row counts as in use when its partner's id is in
            // cleansingPartnerList.
            partnerItemList[i].SetPartner(partnerList[i], cleansingPartnerList.Contains(partnerList[i].id), OnSelect_Partner);
            partnerItemGrid.Reposition();
            yield return null;
        }

        yield break;
    }

    void OnSelect_Partner(Packet.Partner _partner, bool isToggle) {
        // Deselecting clears the choice, so the OnClick_Confirm call below returns early.
        partner = isToggle ? _partner : null;

        SetConfirmButton(isToggle);

        OnClick_Confirm();
    }

    public void OnClick_Confirm() {
        if (partner == null) {
            return;
        }

        // The window confirms and closes before the callback runs.
        OnConfirm();
        onClickResFunc(partner.detail.id);
    }

    public void OnClick_OneTouchCleansing() {
        System.Action onConfirm = () => {
            OnClose();
        };
        StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.StartOneTouchCleansing(gridIndex, onConfirm));
    }

    public override void OnDestroy() {
        base.OnDestroy();
        inst = null;
    }
}
