/*
 * Only holds two inspector values: an effect object and the name of an effect asset.
 */
using UnityEngine;

public class ColiderPlayNewEffect : MonoBehaviour
{
    [Tooltip("特效主體")]
    public GameObject effectOriginal;

    [Tooltip("生成特效的asset")]
    public string newEffectAsset;

}
