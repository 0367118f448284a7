using UnityEngine;

public class EditorGameConfig : MonoBehaviour 
{
  /// <summary>
  /// 使用跳過教學
  /// </summary>
  [Tooltip("當SKIP_TUTORIAL啟用時，會跳至此值")]
  [SerializeField]
  private int tutorialProgress = int.MaxValue;

  /// <summary>
  /// 教學進度
  /// </summary>
  public static int TutorialProgress;

  /// <summary>
  /// 軟體更新網址
  /// </summary>
  public static string SoftUpdateUrl;

  void Awake()
  {
    // Copied in Awake so other scripts can read it from Start onward without a reference to this
    // component.
    TutorialProgress = tutorialProgress;
  }

	// Use this for initialization
  void Start () 
	{
	
	}
}
