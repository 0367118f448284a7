using UnityEngine;

/// <summary>
/// Marks an entry or exit point; area and index together name which entrance of which area.
/// </summary>
public class CrossAreaPoint : MonoBehaviour {

    public enum Type
    {
        Begin,
        End
    }

    /// <summary>
    /// 開始點或結束點
    /// </summary>
    [Tooltip("開始點或結束點")]
    public Type type;

    /// <summary>
    /// 區域指示符
    /// </summary>
    [Tooltip("區域指示符")]
    public int area;

    /// <summary>
    /// 位置編號(用於指示為幾號入口)
    /// </summary>
    [Tooltip("位置編號(用於指示為幾號入口)")]
    public int index;

}
