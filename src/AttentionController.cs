/*
 * Toggles the assigned exclamation-mark object on or off; ShowFuncName and HideFuncName hold the
 * two method names as strings, and both methods do nothing while Attention is unassigned.
 */
using UnityEngine;

/// <summary>
/// 驚嘆號控制程式
/// </summary>
public class AttentionController : MonoBehaviour {

    [Tooltip("驚嘆號元件")]
    public GameObject Attention;

    public static string ShowFuncName = "ShowAttention";
    public static string HideFuncName = "HideAttention";

    /// <summary>
    /// 顯示驚嘆號
    /// </summary>
    public void ShowAttention()
    {
        if (Attention != null)
            Attention.SetActive(true);
    }

    /// <summary>
    /// 隱藏驚嘆號
    /// </summary>
    public void HideAttention()
    {
        if (Attention != null)
            Attention.SetActive(false);
    }
}
