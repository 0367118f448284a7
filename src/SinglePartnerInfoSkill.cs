/*
 * Shows one skill's name, icon and background, gray when the skill is not open and white when it
 * is, and on long press opens a skill information window with the name, description and number
 * stored by OpenSkillInfo.
 */
using UnityEngine;

public class SinglePartnerInfoSkill : MonoBehaviour
{

    [SerializeField]
    private UISprite bg;

    [SerializeField]
    private UISprite skillIcon;

    [SerializeField]
    private UILabel skillNameLabel;

    [SerializeField]
    private LongPressListener longPressListener;

    private string skillName = string.Empty;

    private string skillDescription = string.Empty;

    private int skillNo = -1;

    private bool needToDoLongPressEvent;

    /// <summary>
    /// Subscribes once at Start, so OpenSkillInfo can be called again without adding handlers.
    /// </summary>
    void Start()
    {
        longPressListener.onLongPress += OnLongPressToDo;    
    }

    public void OpenSkillInfo(string skillName_, string skillDescription_, int skillNo_, bool isOpen_)
    {
        skillName = skillName_;
        skillDescription = skillDescription_;
        skillNo = skillNo_;

        skillIcon.color = (isOpen_) ? Color.white : Color.gray;
        bg.color = (isOpen_) ? Color.white : Color.gray;
        skillNameLabel.color = (isOpen_) ? Color.white : Color.gray;
        skillNameLabel.text = skillName_;
    }

    private void ClearSkillInfo()
    {
        skillNameLabel.text = string.Empty;
    }

    private void OnLongPressToDo(GameObject obj_, bool isPress_)
    {
        // Only the start of a press opens the window; the release call is ignored.
        if (isPress_)
        {
            SkillInformationWindow.OpenByResources(skillName, skillDescription, skillNo, transform, new Vector3(-400, 0, 0));
        }
    }
}
