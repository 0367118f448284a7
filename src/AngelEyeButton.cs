/*
 * Drives the angel-eye entry button. SetButton enables it according to the player level and labels
 * it with the selected country or a prompt. OnClick either asks for a country first or toggles the
 * angel-eye map. Choosing a country goes through SelectCountry, which refreshes the button and
 * runs OnClick again.
 */
using System.Collections;
using System.Collections.Generic;

public class AngelEyeButton : UnityEngine.MonoBehaviour {
    private const int ANGEL_EYE_UNLOCK_LEVEL = 1;
    [UnityEngine.SerializeField]
    private UIButton button;
    [UnityEngine.SerializeField]
    private UILabel selectCountryText;

    private void Start() {
        this.SetButton();
    }

    public void SetButton() {
        bool isOpen = this.IsAngelEyeSystemOpen();
        long countryId = TeldatiaModuleManager.dataModule.angelEyeService.GetSelectCountry();
        this.button.isEnabled = isOpen;
        this.button.SetState(isOpen ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        if (isOpen) {
            // A country id of zero or less means no country has been chosen yet.
            if (countryId <= 0) {
                this.selectCountryText.text = TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_SELECT_COUNTRY_TEXT");
            } else {
                CountryData countryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(countryId);
                this.selectCountryText.text = countryData.name;
            }
        } else {
            this.selectCountryText.text = TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_UNLOCK_LEVEL_TEXT", ANGEL_EYE_UNLOCK_LEVEL);
        }
    }

    private bool IsAngelEyeSystemOpen() {
        return TeldatiaModuleManager.dataModule.playerService.Level >= ANGEL_EYE_UNLOCK_LEVEL;
    }

    void OnClick() {
        bool isOpen = this.IsAngelEyeSystemOpen();
        if (!isOpen) {
            return;
        }
        long countryId = TeldatiaModuleManager.dataModule.angelEyeService.GetSelectCountry();
        // With no country chosen, a single open country is selected directly, several open
        // countries bring up the selection window, and none does nothing.
        if (countryId <= 0) {
            List<CountryData> open = TeldatiaModuleManager.dataModule.angelEyeService.GetOpenCountryrList();
            if (open.Count == 1) {
                TeldatiaThread.inst.StartCoroutine(this.SelectCountry(open[0]));
            } else if (open.Count > 1) {
                AngelEyeSelectCountryWindow.OpenByResources(open, this.OnSelectCountry);
            } else {
                return;
            }
        } else {
            // A country is already chosen, so the click toggles the map. An open map is closed and
            // the main mission list is restored; otherwise the map opens.
            if (TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye) {
                MissionCountryView.Inst.AngelEyeMap.Close();
                this.StartCoroutine(MissionCountryView.Inst.SetMainMissionListGroup(true));
            } else {
                MissionCountryView.Inst.AngelEyeMap.OpenAngelEyeMap();
            }
        }
    }

    private void OnSelectCountry(CountryData countryData) {
        this.StartCoroutine(this.SelectCountry(countryData));
    }

    private IEnumerator SelectCountry(CountryData countryData) {
        // The request runs on ViewManager.Inst, and a false response leaves the button unchanged.
        // On success the button is refreshed and OnClick runs again, taking the map branch if the
        // service now reports the chosen country.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.SelectCountry(countryData.id));
        if (!TeldatiaModuleManager.dataModule.angelEyeService.GetResponse()) {
            yield break;
        }
        this.SetButton();
        this.OnClick();
    }

    public void ChangeViewToAngelEye() {
        this.OnClick();
    }
}
