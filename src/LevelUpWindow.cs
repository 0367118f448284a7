using UnityEngine;

/// <summary>
/// Player level-up window of the battle report: shows the level before and after; closing it
/// tells the report view, which goes on with the rest of the report.
/// </summary>
public class LevelUpWindow : MonoBehaviour
{
    [Tooltip("原本等級")]
    [SerializeField] private UILabel prevLevelText;
    [Tooltip("新的等級")]
    [SerializeField] private UILabel newLevelText;

    public void Show(int prevLevel, int newLevel)
    {
        gameObject.SetActive(true);
        GUIModule.SetupText(prevLevelText, prevLevel.ToString());
        GUIModule.SetupText(newLevelText, newLevel.ToString());
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCloseClick()
    {
        BattleReportView reportView = GetComponentInParent<BattleReportView>();
        if (reportView != null)
        {
            reportView.OnLevelUpFinished();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
