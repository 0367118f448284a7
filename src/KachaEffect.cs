/*
 * Moves this effect under a named child found at map_church/Effects/ beneath its current parent,
 * then destroys it after lifeTime seconds.
 */
using UnityEngine;

/// <summary>
/// 掛在效果由代表說明
/// </summary>
public class KachaEffect : MonoBehaviour {
    [Tooltip("生存時間")]
    public float lifeTime;

    [Tooltip("父物件名稱")]
    public string parentName;

    public void ShowEffect() {
        Transform effectParentTR = transform.parent.Find("map_church/Effects/" + parentName);

        // A missing target is only logged, and SetParent still runs with the null result.
        if (effectParentTR == null) {
            TeldatiaDebug.LogWarning("KachaEffect.ShowEffect()：教堂底下找不到物件名稱「" + parentName + "」");
        }

        CreateUtils.SetParent(transform, effectParentTR, Vector3.zero);
        Destroy(gameObject, lifeTime);
    }
}
