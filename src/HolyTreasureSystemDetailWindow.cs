/*
 * Shows a treasure's name, icon, buff text and owned count through a single window instance. The
 * static inst is set in Awake and cleared in OnDestroy. OpenByResources reuses that instance when
 * it exists; otherwise it asks GetFrontView for the window and opens it in the callback.
 */
using System.Linq;
using Packet;
using UnityEngine;

public class HolyTreasureSystemDetailWindow : FrontView
{
	/// <summary>
	/// The one live window, or null while none exists; the static members go through it.
	/// </summary>
	private static HolyTreasureSystemDetailWindow inst;

	[SerializeField]
	private UILabel treasureName;
	[SerializeField]
	private UITexture treasureIcon;
	[SerializeField]
	private UILabel contentText;
    [SerializeField]
    private GameObject noBuffHint;
    [SerializeField]
	private UILabel amount;
	
	private void Awake()
	{
		inst = this;
	}

	public static void OpenByResources(Treasure _treasure, Transform parent = null, Vector3? localPosition = null)
	{
		// A null treasure opens nothing.
		if (_treasure == null)
			return;

		if (inst == null)
		{
			GetFrontView<HolyTreasureSystemDetailWindow>(treasureDetailWin =>
            {
                treasureDetailWin.OpenByScene(_treasure, parent, localPosition);
            });
		}
		else
		{
			inst.OpenByScene(_treasure, parent, localPosition);
		}
	}

	private void OpenByScene(Treasure _treasure, Transform parent = null, Vector3? localPosition = null)
	{
		// Init blanks the icon and name first so values from the previous treasure are not left
		// showing.
		Init();

		SetTreasure(_treasure);
		Open(parent, localPosition);
	}

	private void Init()
	{
		treasureIcon.mainTexture = null;
		treasureName.text = string.Empty;
	}

    /// <summary>
    /// Fills only the buff text, the no-buff hint and the count; name and icon are left as they
    /// were. The count is how many owned holy treasures share this detail id, e.g. three copies
    /// show "3".
    /// </summary>
    public void SetTreasure(Packet.HolyTreasure holyTreasure_)
    {
        HallowsData holyTreasureData = holyTreasure_.detail;

        if (holyTreasureData.exclusiveBuffGroup != null && holyTreasureData.exclusiveBuffGroup.Length > 0)
        {
            // The text is the first group's description followed by its buff's description.
            contentText.text = holyTreasureData.exclusiveBuffGroup[0].description + holyTreasureData.exclusiveBuffGroup[0].buffId.description;
            noBuffHint.SetActive(false);
        }
        else
        {
            contentText.text = string.Empty;
            noBuffHint.SetActive(true);
        }

        int amount = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.Where(x => x.detail.id == holyTreasureData.id).Count();
        this.amount.text = amount.ToString();

    }

    private void SetTreasure(Treasure _treasure)
	{
        GUIModule.SetTexture(treasureIcon, _treasure.detail.spriteName);
		treasureIcon.enabled = true;

		treasureName.text = _treasure.detail.name;

        // Uses the first exclusive buff group if there is one; otherwise the text is empty.
        TreasureBuffGroupData buffData_ = _treasure.detail.exclusiveBuffGroup != null && _treasure.detail.exclusiveBuffGroup.Length > 0 ? _treasure.detail.exclusiveBuffGroup[0] : null;
        contentText.text = buffData_ != null ? buffData_.description + buffData_.buffId.description : string.Empty;

        // Counts the owned treasures that share this detail id.
        int amount = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.id == _treasure.detail.id).Count();
        this.amount.text = amount.ToString();
    }

	public static void Close()
	{
        if (inst != null)
            inst.OnClose();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		inst = null;
	}
}
