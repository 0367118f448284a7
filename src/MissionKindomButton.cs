/*
 * Kingdom entry button for a country. SetStatus stores the country's owning kingdom and sets the
 * label, the remind badge and the finger tip from the unlock state. OnClick forwards the stored
 * kingdom to the country view.
 */
using UnityEngine;

public class MissionKindomButton : MonoBehaviour
{
    private RemindObject remindObject;
    [SerializeField]
    private GameObject fingerTip;
    [SerializeField]
    private UILabel countryName;
    private KingdomData kingdomData;

    public void SetStatus(CountryData countryData)
    {
        kingdomData = countryData.belong;

        countryName.text = TeldatiaLocalization.Get("MissionKingdomButton");

        var isShowReward = MissionUnlockManager.IsShowKingdomButtonRemind(countryData.id);

        // The callback stores the remind object it is given, so the next SetStatus call passes
        // that same object back in.
        RemindObject.CheckAndSetupRemindObject(remindObject, isShowReward, "!", true, transform, new Vector3(-122    , 4, 0),remind => remindObject = remind);

        fingerTip.gameObject.SetActive(MissionUnlockManager.IsShowFingerTip(countryData.id));
    }

    void OnClick()
    {
        // A click before SetStatus has run does nothing.
        if (kingdomData == null)
        {
            return;
        }
        MissionCountryView.Inst.OnKindomButtonClick(kingdomData);
    }
}
