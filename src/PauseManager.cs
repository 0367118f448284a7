using UnityEngine;

/// <summary>
/// Present on the battle view only while the battle is paused (BattleView.PauseGame adds and
/// destroys it): it stops game time and restores it when removed.
/// </summary>
public class PauseManager : MonoBehaviour
{
    private float savedTimeScale = 1f;

    void Awake()
    {
        savedTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    void OnDestroy()
    {
        Time.timeScale = savedTimeScale;
    }
}
