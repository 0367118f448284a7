/*
 * Floating skill tooltip that shows a name, a description and one of three icons, opened under an
 * optional parent at an optional position. The static entry reuses the live instance or creates
 * one, and the static Close does nothing when none exists.
 */
using UnityEngine;

/// <summary>
/// 浮空顯示的技能資訊視窗
/// </summary>
public class SkillInformationWindow : FrontView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static methods only reach a live view.
    /// </summary>
    private static SkillInformationWindow inst;
    [SerializeField]
    private UISprite skillIcon_1;
    [SerializeField]
    private UISprite skillIcon_2;
    [SerializeField]
    private UISprite skillIcon_3;
    [SerializeField]
    private UILabel skillName;
    [SerializeField]
    private UILabel skillDescription;

    private void Awake()
    {
        inst = this;
    }

    //外部呼叫Function
    //skillNo_:1~3
    public static void OpenByResources(string skillName_, string skillDescription_, int skillNo_, Transform parent = null, Vector3? localPosition = null)
    {
        //如果生物件不存在
        if (inst == null)
            //實作生物件
            FrontView.GetFrontView<SkillInformationWindow>(skillInformationWin =>
            {
                skillInformationWin.OpenByScene(skillName_, skillDescription_, skillNo_, parent, localPosition);
            });
        else
            //開啟
            inst.OpenByScene(skillName_, skillDescription_, skillNo_, parent, localPosition);
    }

    //開啟方法
    public void OpenByScene(string skillName_, string skillDescription_, int skillNo_, Transform parent = null, Vector3? localPosition = null)
    {
        //圖示決定
        skillIcon_1.gameObject.SetActive(skillNo_ == 1);
        // Exactly one icon shows for skillNo_ 1 to 3; any other number hides all three.
        skillIcon_2.gameObject.SetActive(skillNo_ == 2);
        skillIcon_3.gameObject.SetActive(skillNo_ == 3);

        //輸入技能名稱
        skillName.text = skillName_;

        //輸入技能說明
        skillDescription.text = skillDescription_;

        //開啟介面
        Open(parent, localPosition);
    }

    //銷毀，設定實體inst為空
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    public static void Close()
    {
        if (inst == null)
        {
            return;
        }
        inst.OnClose();
    }
}
