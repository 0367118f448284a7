using UnityEngine;

/// <summary>
/// One row of the smelt gem list: the gem's icon, name and the amount held; a click opens the
/// gem's composite window through the list's SmeltGemController. The row may be added at run
/// time, so its widgets are found among its children when not assigned.
/// </summary>
public class GemListItem : MonoBehaviour
{
    [SerializeField] private UITexture gemIcon;
    [SerializeField] private UILabel gemName;
    [SerializeField] private UILabel gemAmount;

    private ItemData gemData;

    public void Show(ItemData gemData_)
    {
        gemData = gemData_;
        FindWidgets();

        if (gemData == null)
        {
            GUIModule.SetupText(gemName, string.Empty);
            GUIModule.SetupText(gemAmount, string.Empty);
            return;
        }

        GUIModule.SetTexture(gemIcon, gemData.spriteName);
        GUIModule.SetupText(gemName, gemData.name);
        Packet.Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(gemData.id);
        GUIModule.SetupText(gemAmount, (pack == null) ? "0" : pack.amount.ToString());
    }

    void OnClick()
    {
        if (gemData == null)
        {
            return;
        }
        SmeltGemController controller = NGUITools.FindInParents<SmeltGemController>(gameObject);
        if (controller != null)
        {
            controller.OnSmeltGemWindows(gemData);
        }
    }

    private void FindWidgets()
    {
        if (gemIcon == null)
        {
            gemIcon = GetComponentInChildren<UITexture>(true);
        }
        if (gemName == null || gemAmount == null)
        {
            UILabel[] labels = GetComponentsInChildren<UILabel>(true);
            if (gemName == null && labels.Length > 0)
            {
                gemName = labels[0];
            }
            if (gemAmount == null && labels.Length > 1)
            {
                gemAmount = labels[1];
            }
        }
    }
}
