/*
 * One country row in the country picker. SetCountry stores the country and the callback, shows the
 * name and activates the row. OnToggle passes the country and the toggle state to the callback if
 * one is set.
 */
using UnityEngine;

public class AngelEyeSelectCountryItem : MonoBehaviour
{
    private CountryData countryData;
    private System.Action<CountryData, bool> onSelectResFunc;

    [SerializeField]
    private UILabel countryName;

    public void SetCountry(CountryData _countryData, System.Action<CountryData, bool> _onSelectResFunc) {
        countryData = _countryData;
        countryName.text = countryData.name;

        onSelectResFunc = _onSelectResFunc;

        gameObject.SetActive(true);
    }

    public void OnToggle(bool isToggle) {
        if (onSelectResFunc == null) {
            return;
        }

        onSelectResFunc(countryData, isToggle);
    }
}
