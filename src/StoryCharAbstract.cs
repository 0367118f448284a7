/*
 * Base behaviour for story characters: it finds the animator child, turns the character by
 * direction, and runs admission and exit as coroutines that tween transform.localPosition with
 * HOTween toward positions held by StorySystem.Inst.StoryCharManager. Every position and duration
 * comes from CharDetail, so subclasses set it in ShowChar before starting SetAdmission. Mood icons
 * load asynchronously under moodParent, and a counter tags each load so that only the newest
 * request is instantiated. Admission and exit callbacks fire after a wait as long as the tween,
 * not on a tween-completion event.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System;

public abstract class StoryCharAbstract : MonoBehaviour
{
    #region 參考物件
    /// <summary>
    /// Not serialized; Init finds it on first use from the child named "Animator", and it stays
    /// null until then.
    /// </summary>
    protected Animator animator;
    [SerializeField] protected Transform moodParent;
    #endregion

    #region Animation 名稱
    private const string SHUDDER_ANIM_NAME = "peopleShake";
    #endregion

    #region ResPath 路徑
    private const string moodPrefix = "Emotional_{0}";
    #endregion

    public StoryCharManager.CharDetail CharDetail { get; protected set; }

    public abstract void ShowChar(StoryCharManager.CharDetail charDetail, Action admissionEndFunc);

    #region Animation 物件
    [SerializeField] private RuntimeAnimatorController shudderAnim;
    #endregion

    /// <summary>
    /// Added to the y of both the start and target positions for Live2D characters, e.g. a target y
    /// of 0 becomes 155, so the whole path moves up together.
    /// </summary>
    private const float LIVE2D_ADD_HEIGHT = 155;

    protected virtual void Init()
    {
        if (animator == null)
        {
            animator = transform.Find(typeof(Animator).Name).GetComponent<Animator>();
            // Root motion is turned off so animator clips do not move the object through root
            // motion while tweens position it.
            animator.applyRootMotion = false;
        }
    }

    protected virtual void SetDirect(StoryEnum.Direct direct)
    {
        switch (direct)
        {
            case StoryEnum.Direct.Left:
                transform.eulerAngles = Vector3.zero;
                break;
            case StoryEnum.Direct.Right:
                // Right mirrors the character by rotating 180 degrees around Y; the subclasses
                // adjust sprite depth or mood position to match.
                transform.eulerAngles = Vector3.up * 180;
                break;
            default:
                throw new NotSupportedException("未知的角色方向：" + direct);
        }
    }

    protected IEnumerator SetAdmission(Action admissionEndFunc, bool isLive2D)
    {
        Vector3 targetPos = Vector3.zero;
        // Picks the resting position for the side. An unknown direction throws before any movement
        // or callback.
        switch (CharDetail.Direct)
        {
            case StoryEnum.Direct.Left:
                targetPos = StorySystem.Inst.StoryCharManager.LeftShowPosition;
                break;
            case StoryEnum.Direct.Right:
                targetPos = StorySystem.Inst.StoryCharManager.RightShowPosition;
                break;
            default:
                throw new NotSupportedException("未知的角色方向：" + CharDetail.Direct);
        }
        if (isLive2D)
        {
            var live2DPos = targetPos;
            live2DPos.y += LIVE2D_ADD_HEIGHT;
            targetPos = live2DPos;
        }

        var admissionType = (StoryEnum.AdmissionType)CharDetail.AdmissionType;
        switch (admissionType)
        {
            // Straight snaps into place and calls the callback before the first yield, so it
            // finishes inside the StartCoroutine call.
            case StoryEnum.AdmissionType.Straight:
                transform.localPosition = targetPos;
                AdmissionEnd(admissionEndFunc);
                yield break;
            case StoryEnum.AdmissionType.Left:
                transform.localPosition = StorySystem.Inst.StoryCharManager.LeftStayPosition;
                break;
            case StoryEnum.AdmissionType.Right:
                transform.localPosition = StorySystem.Inst.StoryCharManager.RightStayPosition;
                break;
            case StoryEnum.AdmissionType.Bottom:
                // The earlier switch has already rejected unknown directions, so the else branch
                // here only gets Right.
                transform.localPosition = CharDetail.Direct.Equals(StoryEnum.Direct.Left)
                    ? StorySystem.Inst.StoryCharManager.LeftBottomStayPosition
                    : StorySystem.Inst.StoryCharManager.RightBottomStayPosition;
                break;
            default:
                throw new NotSupportedException("未知的進場類型：" + admissionType);
        }
        // Lifts the start position by the same amount as the target, so a Live2D character slides
        // in along a path parallel to a sprite character's.
        if (isLive2D)
        {
            var live2DPos = transform.localPosition;
            live2DPos.y += LIVE2D_ADD_HEIGHT;
            transform.localPosition = live2DPos;
        }

        // Eases in over AdmissionSpeed seconds toward the resting position; the wait below uses
        // the same value to time the callback.
        HOTween.To(transform,
            CharDetail.AdmissionSpeed,
            new TweenParms().Prop("localPosition", targetPos).Ease(EaseType.EaseInQuad)
        );
        
        yield return new WaitForSeconds(CharDetail.AdmissionSpeed);

        AdmissionEnd(admissionEndFunc);
    }

    #region 心情
    /// <summary>
    /// Starts at the enum's zero value; compared in SetMood to skip reloading the same mood.
    /// </summary>
    private StoryEnum.Mood currentMood;
    private GameObject moodObject;
    /// <summary>
    /// Incremented on every SetMood call that gets past the early return; each asset load remembers
    /// the value it started with.
    /// </summary>
    private int moodLoadId;

    protected void SetMood(StoryEnum.Mood mood)
    {
        // A repeated non-None mood is ignored, but None always passes so that any current icon is
        // destroyed.
        if (mood == currentMood && mood != StoryEnum.Mood.None)
            return;

        currentMood = mood;
        int loadId = ++moodLoadId;

        // The previous icon is destroyed before loading; a load that completes after a later
        // SetMood is discarded.
        if (moodObject != null)
            Destroy(moodObject);

        if (mood == StoryEnum.Mood.None)
            return;

        // The asset name is "Emotional_" plus the mood number padded to three digits, e.g. mood 5
        // loads "Emotional_005".
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(string.Format(moodPrefix, ((int)mood).ToString().PadLeft(3, '0')), (GameObject prefab) =>
        {
            // Example: SetMood(A) gets id 1, then SetMood(B) gets id 2 before A loads; A's
            // callback sees 1 ≠ 2 and drops its prefab.
            if (prefab == null || loadId != moodLoadId)
                return;

            moodObject = CreateUtils.CreateByPrefab(prefab, moodParent, true);
            moodObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

            // BUG : 沒問號轉鏡像，會從右邊變左邊，故額外轉回來
            if (mood.Equals(StoryEnum.Mood.Doubt) && CharDetail.Direct == StoryEnum.Direct.Right)
                moodObject.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0f, -180f, -45f));
        }));
    }
    #endregion

    protected void AdmissionEnd(Action admissionEndFunc)
    {
        // Callbacks are optional; a null one just ends the admission.
        if (admissionEndFunc == null)
            return;

        admissionEndFunc();
    }

    public IEnumerator CharExit(Action exitEndFunc, bool isLive2D)
    {
        // Init is virtual, so this also runs the subclass reset (mood and brightness, plus dynamic
        // motion for sprites) before leaving, and makes sure the animator exists for BottomShake.
        Init();

        Vector3 targetPos = Vector3.zero;
        var exitType = (StoryEnum.ExitType)CharDetail.ExitType;
        switch (exitType)
        {
            // Stay leaves the character where it is and reports completion at once without
            // yielding.
            case StoryEnum.ExitType.Stay:
                ExitEnd(exitEndFunc);
                yield break;
            case StoryEnum.ExitType.Left:
                targetPos = StorySystem.Inst.StoryCharManager.LeftStayPosition;
                break;
            case StoryEnum.ExitType.Right:
                targetPos = StorySystem.Inst.StoryCharManager.RightStayPosition;
                break;
            case StoryEnum.ExitType.Bottom:
                switch (CharDetail.Direct)
                {
                    case StoryEnum.Direct.Left:
                        targetPos = StorySystem.Inst.StoryCharManager.LeftBottomStayPosition;
                        break;
                    case StoryEnum.Direct.Right:
                        targetPos = StorySystem.Inst.StoryCharManager.RightBottomStayPosition;
                        break;
                    default:
                        throw new NotSupportedException("未知的角色方向：" + CharDetail.Direct);
                }
                break;
            case StoryEnum.ExitType.BottomShake:
                // BottomShake plays the shudder clip while the same bottom-slide tween as Bottom
                // moves the character out.
                animator.runtimeAnimatorController = shudderAnim;
                animator.Play(SHUDDER_ANIM_NAME);
                switch (CharDetail.Direct)
                {
                    case StoryEnum.Direct.Left:
                        targetPos = StorySystem.Inst.StoryCharManager.LeftBottomStayPosition;
                        break;
                    case StoryEnum.Direct.Right:
                        targetPos = StorySystem.Inst.StoryCharManager.RightBottomStayPosition;
                        break;
                    default:
                        throw new NotSupportedException("未知的角色方向：" + CharDetail.Direct);
                }
                break;
            default:
                throw new NotSupportedException("未知的退場類型：" + exitType);
        }
        if (isLive2D)
        {
            var live2DPos = targetPos;
            live2DPos.y += LIVE2D_ADD_HEIGHT;
            targetPos = live2DPos;
        }

        // Ease-out here, against ease-in on admission; the duration is ExitSpeed seconds.
        HOTween.To(transform,
            CharDetail.ExitSpeed,
            new TweenParms().Prop("localPosition", targetPos).Ease(EaseType.EaseOutQuad)
        );

        yield return new WaitForSeconds(CharDetail.ExitSpeed);

        ExitEnd(exitEndFunc);
    }

    protected void ExitEnd(Action exitEndFunc)
    {
        if (exitEndFunc == null)
            return;
        exitEndFunc();
    }

    protected abstract void SetExpression(StoryEnum.Expression expression);
    protected abstract void SetBrightness(StoryEnum.Brightness brightness);

    /// <summary>
    /// Only destroys the icon; currentMood keeps its value, so a later SetMood with that same
    /// non-None mood returns without loading it again.
    /// </summary>
    public void ClearInitObject()
    {
        if (moodObject != null)
            Destroy(moodObject);
    }
}
