/*
 * Lets the player choose a country from a given list. OpenByResources reuses or loads the window.
 * OpenByScene stores the callback, disables confirm, opens the window and fills the rows in a
 * coroutine that spreads creating, hiding and filling over frames. Toggling a row records the
 * choice and enables confirm. Confirm asks again in a message window before closing and passing
 * the choice to the callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AngelEyeSelectCountryWindow : FrontView {
    private CountryData selectCountry;
    private System.Action<CountryData> onSelectResFunc;

    [SerializeField]
    private UIButton confirmButton;

    [SerializeField]
    private UIPanel countryItemListPanel;

    [SerializeField]
    private UIGrid countryItemGrid;

    [SerializeField]
    private GameObject originCountryItemPrefab;

    /// <summary>
    /// Row pool that only grows; extra rows stay hidden.
    /// </summary>
    private List<AngelEyeSelectCountryItem> countryItemList;

    private static AngelEyeSelectCountryWindow inst;

    void Awake() {
        inst = this;
    }

    public static void OpenByResources(List<CountryData> openCountryList, System.Action<CountryData> _onSelectResFunc) {
        if (inst == null) {
            GetFrontView<AngelEyeSelectCountryWindow>(
                (AngelEyeSelectCountryWindow selectCountryWin) => {
                    selectCountryWin.OpenByScene(openCountryList, _onSelectResFunc);
                }
            );
        } else {
            inst.OpenByScene(openCountryList, _onSelectResFunc);
        }
    }

    private void OpenByScene(List<CountryData> openCountryList, System.Action<CountryData> _onSelectResFunc) {
        onSelectResFunc = _onSelectResFunc;

        SetConfirmButton(false);
        this.Open();

        StartCoroutine(SetCountryList(openCountryList));
    }

    private void SetConfirmButton(bool isActive) {
        confirmButton.isEnabled = isActive;
        confirmButton.SetState(isActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }

    private IEnumerator SetCountryList(List<CountryData> openCountryList) {
        countryItemGrid.gameObject.SetActive(false);

        if (countryItemList == null) {
            countryItemList = new List<AngelEyeSelectCountryItem>();
        }

        // With an empty or null list the grid stays hidden and no rows appear.
        if (openCountryList == null || openCountryList.Count <= 0) {
            yield break;
        }

        // For example, 3 countries and no rows create 3 rows, one per frame.
        int addCount = openCountryList.Count - countryItemList.Count;
        if (addCount > 0) {
            while (addCount > 0) {
                countryItemList.Add(CreateUtils.CreateByPrefab<AngelEyeSelectCountryItem>(originCountryItemPrefab, countryItemGrid.transform, true));
                addCount--;

                yield return null;
            }
        }
        for (int i = 0; i < countryItemList.Count; i++) {
            countryItemList[i].gameObject.SetActive(false);

            yield return null;
        }

        countryItemGrid.gameObject.SetActive(true);
        this.countryItemListPanel.depth = this.panel.depth + 1;

        for (int i = 0; i < countryItemList.Count; i++) {
            if (i >= openCountryList.Count) {
                continue;
            }

            countryItemList[i].SetCountry(openCountryList[i], OnSelect_Country);
            countryItemGrid.Reposition();
            yield return null;
        }

        yield break;
    }

    void OnSelect_Country(CountryData countryData, bool isToggle) {
        // Toggling off clears the choice and disables confirm again.
        selectCountry = isToggle ? countryData : null;

        SetConfirmButton(isToggle);
    }

    public void OnClick_Confirm() {
        // Closing and the callback wait for the player to accept the second message.
        System.Action onConfirm = () => {
            OnConfirm();
            onSelectResFunc(selectCountry);
        };
        // Reads the chosen country's name, so it relies on a selection; the confirm button is
        // enabled only after a row is toggled on.
        string win_msg = TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_CHECK_SELECT_MESSAGE", selectCountry.name);
        NewMessageWindow.Basic(string.Empty, win_msg, true, onConfirm);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        inst = null;
    }
}
