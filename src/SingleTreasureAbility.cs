/*
 * Shows one ability row: the ability type's name and "+value". SetAbility stores both values and
 * refreshes the row. Start also refreshes, but does nothing until a type is set.
 */
using UnityEngine;

public class SingleTreasureAbility : MonoBehaviour
{

    private int abilityType = -1;
    private int value;
    [SerializeField]
    UILabel abilityName;
    [SerializeField]
    UILabel abilityValue;

    public int ABILITY_TYPE
    {
        get
        {
            return abilityType;
        }        
    }

    // Use this for initialization
    void Start()
    {
        UpdateContent();
    }
    
    private void UpdateContent()
    {
        // abilityType starts at -1, so nothing is drawn before SetAbility; a type of 0 is still
        // drawn.
        if (abilityType < 0)
        {
            return;
        }
        string abilityTypeName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType);
        abilityName.text = abilityTypeName;
        // Example: 15 shows "+15", while -3 shows "+-3".
        abilityValue.text = "+" + value;
    }

    public void SetAbility(int abilityType_, int value_)
    {        
        abilityType = abilityType_;
        value = value_;
        UpdateContent();
    }
}
