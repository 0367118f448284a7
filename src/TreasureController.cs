using UnityEngine;

/// <summary>
/// The reward chest of a battle report: closed until the report opens it, then it plays its
/// opening animation and shows the reward.
/// </summary>
public class TreasureController : MonoBehaviour
{
    [Tooltip("關閉的寶箱")]
    [SerializeField] private GameObject closedChest;
    [Tooltip("打開的寶箱")]
    [SerializeField] private GameObject openedChest;
    [Tooltip("開箱動畫")]
    [SerializeField] private Animator chestAnimator;
    [Tooltip("開箱動畫名稱")]
    [SerializeField] private string openStateName = "Open";

    public bool IsOpened { get; private set; }

    public void ResetChest()
    {
        IsOpened = false;
        SetActive(closedChest, true);
        SetActive(openedChest, false);
    }

    public void OpenChest()
    {
        if (IsOpened)
        {
            return;
        }
        IsOpened = true;
        SetActive(closedChest, false);
        SetActive(openedChest, true);
        if (chestAnimator != null && !string.IsNullOrEmpty(openStateName))
        {
            chestAnimator.Play(openStateName);
        }
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }
}
