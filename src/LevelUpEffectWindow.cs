/*
 * Level-up popup. When touched, it opens a newly unlocked system tutorial if there is one,
 * otherwise it calls the close handler; either way it then destroys itself.
 */
using System;
using UnityEngine;

public class LevelUpEffectWindow : MonoBehaviour
{
  public UILabel lv0Label;
  public UILabel lv1Label;
  public UILabel ap0Label;
  public UILabel ap1Label;
  public UILabel friends0Label;
  public UILabel friends1Label;
  public UILabel apPoints0Label;
  public UILabel apPoints1Label;

  public GameObject lvArrow;
  public GameObject apArrow;
  public GameObject friendsArrow;
  public GameObject apPointsArrow;

  public Action closeEventHandler;

  TutorialSystemOpen[] tasks;

  void Start()
  {
    // Passing true includes inactive children, so hidden tutorial entries are found too.
    this.tasks = GetComponentsInChildren<TutorialSystemOpen>(true);
  }

  public void OnTouchAnywhere()
  {
    var task = TutorialSystemOpenHomepage.GetOpenNewTask(tasks);
    if (task == null)
    {
      if (closeEventHandler != null)
      {
        closeEventHandler();
      }
    }
    else
    {
      // closeEventHandler is not called on this branch.
      SystemOpenWindow.OpenByResources(task);
    }
    UnityEngine.GameObject.Destroy(gameObject);
  }
}
