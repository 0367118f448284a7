/*
 * Publishes the most recently awakened CameraBack through Inst; any instance being destroyed
 * clears it.
 */
using UnityEngine;

public class CameraBack : MonoBehaviour {
    /// <summary>
    /// 目前的 CameraBack
    /// </summary>
    public static CameraBack Inst { get; private set; }

    void Awake() {
        Inst = this;
    }

    void OnDestroy() {
        Inst = null;
    }
}
