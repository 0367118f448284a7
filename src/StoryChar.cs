/*
 * Shows a story character as NGUI sprites: a body sprite plus an optional face sprite whose sprite
 * name comes from the character's asset id and expression number. ShowChar stores the detail, runs
 * Init (which resets mood, dynamic motion and brightness), turns the character, starts the base
 * admission coroutine without the Live2D height offset, then applies expression, mood, dynamic
 * motion and brightness from the detail. ShowCG uses the same setters to show a neutral,
 * full-brightness pose with no position tween. Close only deactivates the object. Null checks on
 * face let prefabs without a face sprite use this class.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class StoryChar : StoryCharAbstract
{
    #region ResPath 路徑
    /// <summary>
    /// Filled by SetExpression with cgAssetId and the expression number left-padded to two digits,
    /// e.g. asset id 12 and expression 3 give "12_Face_03".
    /// </summary>
    private const string facePrefix = "{0}_Face_{1}";
    #endregion

    #region 參考物件
    [SerializeField] private UISprite body;
    [SerializeField] private UISprite face;
    #endregion

    #region Animation 名稱
    private const string SHAKE_ANIM_NAME = "StoryCharAnim_001";
    private const string BOBS_ANIM_NAME = "StoryCharAnim_002";
    #endregion

    #region Animation 物件
    [SerializeField] private RuntimeAnimatorController shakeAnim;
    [SerializeField] private RuntimeAnimatorController bobsAnim;
    #endregion

    #region 深度值
    /// <summary>
    /// The face is one step above the body so it draws on top; SetDirect subtracts 5 from both for
    /// Right, e.g. 15 and 16, which keeps that order but puts right-facing characters below
    /// left-facing ones.
    /// </summary>
    private const int BODY_DEPTH = 20;
    private const int FACE_DEPTH = 21;
    #endregion

    public override void ShowChar(StoryCharManager.CharDetail charDetail, Action admissionEndFunc)
    {
        if (admissionEndFunc == null)
            TeldatiaDebug.LogWarning(GetType().Name + ".ShowChar()：未傳入" + "admissionEndFunc！");

        CharDetail = charDetail;

        StorySystem.Log(GetType().Name + ".ShowChar()：角色資訊「名稱」=" + CharDetail.PartnerData.name + ",「位置」=" + CharDetail.Direct);

        // Init has to run before SetDirect and SetDynamic because the base Init looks up the
        // animator they use.
        Init();
        animator.transform.eulerAngles = Vector3.zero;
        SetDirect(CharDetail.Direct);
        // Passing false means no Live2D height offset; with a Straight admission the callback runs
        // inside this call, before the expression and mood are set.
        StartCoroutine(SetAdmission(admissionEndFunc, false));
        SetExpression((StoryEnum.Expression)CharDetail.Expression);
        SetMood((StoryEnum.Mood)CharDetail.Mood);
        SetDynamic((StoryEnum.Dynamic)CharDetail.Dynamic);
        SetBrightness((StoryEnum.Brightness)CharDetail.Brightness);
    }

    protected override void Init()
    {
        base.Init();

        body.gameObject.SetActive(true);
        body.enabled = true;

        SetMood(StoryEnum.Mood.None);
        SetDynamic(StoryEnum.Dynamic.None);
        SetBrightness(StoryEnum.Brightness.Normal);
        StorySystem.Log(GetType().Name + ".Init()：角色資訊「名稱」=" + CharDetail.PartnerData.name + ",「位置」=" + CharDetail.Direct);
    }

    protected override void SetDirect(StoryEnum.Direct direct)
    {
        base.SetDirect(direct);
        body.depth = BODY_DEPTH + (direct == StoryEnum.Direct.Right ? -5 : 0);
        if (face == null)
            return;
        face.depth = FACE_DEPTH + (direct == StoryEnum.Direct.Right ? -5 : 0);
    }

    /// <summary>
    /// 設定肖像圖情緒
    /// </summary>
    protected override void SetExpression(StoryEnum.Expression expression)
    {
        if (face == null)
            return;

        // Default hides the face sprite and leaves only the body, so no face sprite name is needed
        // for it.
        if (expression == StoryEnum.Expression.Default)
        {
            face.enabled = false;
        }
        else
        {
            face.enabled = true;
            face.spriteName = string.Format(facePrefix, CharDetail.PartnerData.cgAssetId, ((int)expression).ToString().PadLeft(2, '0'));
        }
    }

    /// <summary>
    /// 設定動態狀態
    /// </summary>
    private void SetDynamic(StoryEnum.Dynamic dynamic)
    {
        // Each case replaces the animator's controller, so a new dynamic motion stops the previous
        // one; None removes the controller and any motion it drove.
        switch (dynamic)
        {
            case StoryEnum.Dynamic.None:
                animator.runtimeAnimatorController = null;
                break;
            case StoryEnum.Dynamic.Shake:
                animator.runtimeAnimatorController = shakeAnim;
                animator.Play(SHAKE_ANIM_NAME);
                break;
            case StoryEnum.Dynamic.Bobs:
                animator.runtimeAnimatorController = bobsAnim;
                animator.Play(BOBS_ANIM_NAME);
                break;
            default:
                throw new NotSupportedException("尚未定義 Dynamic 類型：" + dynamic);
        }
    }

    /// <summary>
    /// 設定亮度
    /// </summary>
    protected override void SetBrightness(StoryEnum.Brightness brightness)
    {
        // BlackAlpha greys both sprites to half brightness; alpha stays 1 because the three-value
        // Color constructor is used.
        switch (brightness)
        {
            case StoryEnum.Brightness.Normal:
                SetBrightness(1, body, face);
                break;
            case StoryEnum.Brightness.BlackAlpha:
                SetBrightness(0.5f, body, face);
                break;
            default:
                throw new NotSupportedException("尚未定義 Brightness 類型：" + brightness);
        }
    }

    /// <summary>
    /// 設定亮度
    /// </summary>
    /// <param name="color"></param>
    /// <param name="widget"></param>
    private void SetBrightness(float color, params UIWidget[] widget)
    {
        // The params array can hold a null face; null entries are skipped rather than failing.
        foreach (var w in widget)
        {
            if (w == null)
                continue;

            w.color = new Color(color, color, color);
        }
    }

    /// <summary>
    /// 顯示CG
    /// </summary>
    public void ShowCG()
    { 
        gameObject.SetActive(true);

        // ShowCG can run without ShowChar or Init, so it repeats the base lookup of the child
        // named "Animator" (typeof(Animator).Name).
        if (animator == null)
        {
            animator = transform.Find(typeof(Animator).Name).GetComponent<Animator>();
            animator.applyRootMotion = false;
        }

        #region 設定中心點結構
        animator.transform.eulerAngles = Vector3.zero;
        #endregion

        SetExpression(StoryEnum.Expression.Default);
        SetMood(StoryEnum.Mood.None);
        SetDynamic(StoryEnum.Dynamic.None);
        // Calls the float overload directly, giving the same result as Brightness.Normal.
        SetBrightness(1, body, face);
    }

    public void Close()
	{
		gameObject.SetActive (false);
	}
}
