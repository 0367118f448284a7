/*
 * Plays the assigned UI clip through NGUI when the OnPlaySound message reaches this object.
 */
using UnityEngine;

public class SoftUpdatePlaySound : MonoBehaviour
{
    public AudioClip default_se_ui_01;

    void OnPlaySound()
    {
        NGUITools.PlaySound(default_se_ui_01);
    }
}
