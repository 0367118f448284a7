using UnityEngine;

/// <summary>
/// Added to the hero icons of the first battle tutorial: the icons can be tapped to switch heroes
/// only from the ultimate lesson on, as the tutorial controller allows switching.
/// </summary>
public class BattleTutorialHeroIcon : MonoBehaviour
{
    private Collider iconCollider;

    void Start()
    {
        iconCollider = GetComponent<Collider>();
    }

    void Update()
    {
        if (iconCollider == null)
            return;
        BattleTutorialStageManager stageManager = StageManager.instance as BattleTutorialStageManager;
        if (stageManager == null || stageManager.tutorialEvent == null)
            return;
        iconCollider.enabled = stageManager.tutorialEvent.Now >= BattleTutorialProcess.tutorialStage.Ult;
    }
}
