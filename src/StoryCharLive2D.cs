/*
 * Draws one or more copies of a Live2D model in OnRenderObject, and drives their motions by
 * expression, their physics, and their mouth opening from an AudioSource. Init loads the model,
 * textures, motions and physics once, and every render pass then updates each copy's matrix,
 * motion queue and physics before drawing. Expressions play through the StartMotion coroutine,
 * which is restarted by name so that only one runs; it plays a one-shot motion, then its looping
 * pair. The mouth reads either the shared story audio source or a clip loaded into an AudioSource
 * added here. isShow and an optional render camera decide whether anything is drawn, and
 * ExecuteInEditMode lets this run in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using live2d;
using live2d.framework;

[ExecuteInEditMode]
public class StoryCharLive2D : StoryCharAbstract
{
    #region 預設值
    /// <summary>
    /// Milliseconds; the default motion fades in over 3 seconds on its first play and while audio
    /// is non-silent.
    /// </summary>
    private const int DEFAULT_MTN_FADE_IN_MSEC = 3000;
    #endregion

    /// <summary>
    /// Number of model copies; copy 0 follows refrenceTransform and drives the mouth, and the
    /// others are drawn at small alternating offsets.
    /// </summary>
    [SerializeField] private int modelAmount = 1;

    #region L2D 元件
    [SerializeField] private TextAsset modelFile;
    [SerializeField] private Texture2D[] textureFiles;
    private List<Live2DModelUnity> live2DModels;
    private Matrix4x4 live2DCanvasPos;

    [SerializeField] private TextAsset defaultMtnFiles;
    private Live2DMotion defaultMotion;
    [SerializeField]
    private List<TextAsset> mtnFiles = new List<TextAsset>(new TextAsset[Enum.GetValues(typeof(StoryEnum.Expression)).Length - 1]);
    [SerializeField]
    private List<TextAsset> mtnLoopFiles = new List<TextAsset>(new TextAsset[Enum.GetValues(typeof(StoryEnum.Expression)).Length - 1]);
    private List<Live2DMotion> motions;
    private List<Live2DMotion> loopMotions;

    private MotionQueueManager motionMgr = new MotionQueueManager();
    /// <summary>
    /// Null until the first expression starts; SetMotion treats null as a request to play Default.
    /// </summary>
    private StoryEnum.Expression? currentExpression;
    /// <summary>
    /// False stops SetMotion from applying motionMgr to the models, e.g. after a missing motion
    /// file.
    /// </summary>
    private bool hasMotion;

    [SerializeField] private TextAsset physicsFile;
    private L2DPhysics physics;

    [SerializeField] private float scaleVolume;
    [SerializeField] private bool smoothing;
    /// <summary>
    /// The previous smoothed mouth volume, read and replaced by SetAudio when smoothing is on.
    /// </summary>
    private float lastVolume;

    private bool isSpeaker;
    #endregion

    #region 參照物件
    [SerializeField] private Transform refrenceTransform;
    #endregion

    private bool hasInit;
    private Vector3 moodParentPos;
    private bool hasInitMoodParentPos;

    private bool isShow;
    private AudioSource audioSource;
    private BoxCollider touchArea;
    private Action onTouch;
    /// <summary>
    /// Set by StopSpeak; a clip load in SetSpeaker that finishes after it is set is not played.
    /// </summary>
    private bool isStopSpeaker;

    private Camera renderCamera;

    public override void ShowChar(StoryCharManager.CharDetail charDetail, Action admissionEndFunc)
    {
        if (admissionEndFunc == null)
            TeldatiaDebug.LogWarning(GetType().Name + ".ShowChar()：未傳入" + "admissionEndFunc！");

        CharDetail = charDetail;

        Init();
        SetDirect(CharDetail.Direct);
        // True adds LIVE2D_ADD_HEIGHT to both ends of the admission slide.
        StartCoroutine(SetAdmission(admissionEndFunc, true));
        SetExpression((StoryEnum.Expression)CharDetail.Expression);
        SetMood((StoryEnum.Mood)CharDetail.Mood);
        SetBrightness((StoryEnum.Brightness)CharDetail.Brightness);
        // isSpeaker controls whether SetAudio moves the mouth; ShowLive2D sets it to true instead.
        isSpeaker = CharDetail.IsSpeaker;
    }

    protected override void Init()
    {
        base.Init();

        // Guards the one-time Live2D setup so repeated ShowChar or CharExit calls do not reload
        // models and motions.
        if (!hasInit)
        {
            Live2DInit();
            hasInit = true;
        }

        if (!hasInitMoodParentPos)
        {
            // Records moodParent's original position once, so mirroring in SetDirect always starts
            // from it and not from an already flipped value.
            moodParentPos = moodParent.localPosition;
            hasInitMoodParentPos = true;
        }

        SetMood(StoryEnum.Mood.None);
        SetBrightness(StoryEnum.Brightness.Normal);
        isShow = true;
        // Clearing the clip makes SetAudio stop moving the mouth until a new clip is assigned.
        if (audioSource != null)
            audioSource.clip = null;
    }

    protected override void SetDirect(StoryEnum.Direct direct)
    {
        base.SetDirect(direct);

        var targetPos = moodParentPos;
        switch (direct)
        {
            case StoryEnum.Direct.Left:
                break;
            case StoryEnum.Direct.Right:
                // Negates x for Right, e.g. x 40 becomes -40, so the mood icon moves to the other
                // side.
                targetPos.x = -targetPos.x;
                break;
            default:
                throw new NotSupportedException("未知的角色方向：" + direct);
        }

        moodParent.transform.localPosition = targetPos;
    }

    protected override void SetExpression(StoryEnum.Expression expression)
    {
        // Nullable comparison: skips a restart only when an expression has been set and it
        // matches.
        if (currentExpression.HasValue && currentExpression == expression)
            return;

        // Unity's string-based StopCoroutine only stops coroutines started by name, which is why
        // StartMotion is always started with the string overload.
        StopCoroutine("StartMotion");
        StartCoroutine("StartMotion", expression);
    }

    private IEnumerator StartMotion(StoryEnum.Expression expression)
    {
        currentExpression = expression;

        // Fallback for a missing motion: it stops every queued motion and resets to Default so
        // SetMotion stops applying the queue.
        var noMotion = new Action<bool>((isLoop) =>
        {
            hasMotion = false;
            TeldatiaDebug.LogWarning(GetType().Name + ".StartMotion()：找不到與表情「" + (int)expression + "」對應的" + (isLoop ? "Loop" : string.Empty) + "動畫！");
            motionMgr.stopAllMotions();
            currentExpression = StoryEnum.Expression.Default;
        });

        switch (expression)
        {
            // Default and Normal share defaultMotion. It fades in over DEFAULT_MTN_FADE_IN_MSEC,
            // then after one loop the fade-in drops to 0 so later loops do not fade.
            case StoryEnum.Expression.Default:
            case StoryEnum.Expression.Normal:
                {
                    if (defaultMotion == null)
                    {
                        noMotion(false);
                        yield break;
                    }
                    // set motion
                    hasMotion = true;
                    defaultMotion.setFadeIn(DEFAULT_MTN_FADE_IN_MSEC);
                    motionMgr.startMotion(defaultMotion, false);

                    // The duration is in milliseconds, so 2500 ms waits 2.5 seconds.
                    yield return new WaitForSeconds(defaultMotion.getLoopDurationMSec() / 1000f);

                    defaultMotion.setFadeIn(0);
                    break;
                }
            default:
                {
                    // 假設表情的string與motions對應「Expression」的索引值相同
                    TeldatiaDebug.LogWarning(GetType().Name + ".StartMotion()：暫時先使用表情-2的索引值 → motions[(int)expression-2]與loopMotions[(int)expression-2]！等待表格變更！喜需=0開始");

                    // Requires an expression of at least 2 that fits in the list, e.g. expression
                    // 5 reads motions[3].
                    var motion = motions[(int)expression - 2];
                    if (motion == null)
                    {
                        noMotion(false);
                        yield break;
                    }
                    // set motion
                    hasMotion = true;
                    motionMgr.startMotion(motion, false);

                    yield return new WaitForSeconds(motion.getLoopDurationMSec() / 1000f);

                    // After the one-shot motion has run for its duration, its looping pair from
                    // the same slot takes over; a missing loop stops all motions.
                    var loopMotion = loopMotions[(int)expression - 2];
                    if (loopMotion == null)
                    {
                        noMotion(true);
                        yield break;
                    }
                    // set loop motion
                    motionMgr.startMotion(loopMotion, false);
                    break;
                }
        }
    }

    protected override void SetBrightness(StoryEnum.Brightness brightness)
    {
        var color = Color.white;
        switch (brightness)
        {
            case StoryEnum.Brightness.Normal:
                color = Color.white;
                break;
            case StoryEnum.Brightness.BlackAlpha:
                color = new Color(0.5f, 0.5f, 0.5f, 1);
                break;
            default:
                throw new NotSupportedException("尚未定義 Brightness 類型：" + brightness);
        }
        // Applies the tint to every texture index of every model copy; textures keep their own
        // alpha.
        for (int i = 0; i < modelAmount; i++)
        {
            Live2DModelUnity live2DModel = live2DModels[i];
            if (live2DModel == null)
                continue;
            for (int j = 0; j < textureFiles.Length; j++)
            {
                live2DModel.setTextureColor(j, color.r, color.g, color.b);
            }
        }
    }

    private void OnRenderObject()
    {
        // 使用自訂Camera渲染時，僅有當自訂Camera已指定時才顯示
        if (renderCamera != null && renderCamera != Camera.current)
            return;

        // Close sets isShow to false, which hides the model without deactivating the GameObject.
        if (!isShow)
            return;

        if (live2DModels == null || live2DModels.Count <= 0)
            return;
        for (int i = 0; i < modelAmount; i++)
        {
            Live2DModelUnity live2DModel = live2DModels[i];
            if (live2DModel == null)
                continue;
            #region 更新 Matrix
            // Copy 0 uses the reference transform directly, and mouth sync runs only here, once
            // per render pass, on copy 0.
            if (i == 0)
            {
                live2DModel.setMatrix(refrenceTransform.localToWorldMatrix * live2DCanvasPos);
                SetAudio();
            }
            else
            {
                Matrix4x4 tempMatrin = refrenceTransform.localToWorldMatrix;
                // SetTRS overwrites the whole copied matrix, leaving only an offset: i=1 gives
                // (-0.1, 0.02), i=2 gives (0.2, 0.04), i=3 gives (-0.3, 0.04).
                tempMatrin.SetTRS(new Vector3(i * 0.1f * (i % 2 == 0 ? 1 : -1), i * 0.01f + (i % 2 == 1 ? 0.01f : 0.02f), 0), Quaternion.identity, new Vector3(1, 1, 1));
                live2DModel.setMatrix(refrenceTransform.localToWorldMatrix * tempMatrin * live2DCanvasPos);
            }
            #endregion

            #region 設定 Motion 參數
            // Motion, then physics, then update, then draw: parameters must be set before update()
            // applies them and draw() renders the result.
            SetMotion(live2DModel);
            #endregion

            #region 設定 Physics 參數
            SetPhysics(live2DModel);
            #endregion

            #region 更新 參數
            live2DModel.update();
            #endregion

            #region 繪圖
            live2DModel.draw();
            #endregion
        }
    }

    private void Live2DInit()
    {
        #region Init Live2D Function
        // The Live2D library must be initialised before any model or motion is loaded.
        Live2D.init();
        #endregion

        #region Init Model
        live2DModels = new List<Live2DModelUnity>();
        for (int i = 0; i < modelAmount; i++)
        {
            Live2DModelUnity live2DModel = CreateModel();
            live2DModels.Add(live2DModel);
        }
        #endregion

        #region Init Motion
        if (defaultMtnFiles != null)
        {
            defaultMotion = Live2DMotion.loadMotion(defaultMtnFiles.bytes);
            // The default motion is set to loop, so it keeps playing for Default and Normal until
            // another motion replaces it.
            defaultMotion.setLoop(true);
        }

        motions = new List<Live2DMotion>();
        if (mtnFiles.Count > 0)
        {
            foreach (TextAsset mtnFile in mtnFiles)
            {
                // Empty slots stay as null entries so that list indexes still line up with
                // expression numbers minus two.
                if (mtnFile == null)
                {
                    motions.Add(null);
                    continue;
                }
                Live2DMotion motion = Live2DMotion.loadMotion(mtnFile.bytes);
                motion.setLoop(false);

                motions.Add(motion);
            }
        }

        loopMotions = new List<Live2DMotion>();
        if (mtnLoopFiles.Count > 0)
        {
            foreach (TextAsset mtnLoopFile in mtnLoopFiles)
            {
                if (mtnLoopFile == null)
                {
                    loopMotions.Add(null);
                    continue;
                }
                Live2DMotion loopMotion = Live2DMotion.loadMotion(mtnLoopFile.bytes);
                loopMotion.setLoop(true);

                loopMotions.Add(loopMotion);
            }
        }
        #endregion

        #region Init Physics
        if (physicsFile != null)
            physics = L2DPhysics.load(physicsFile.bytes);
        #endregion

        lastVolume = 0.0f;
    }

    private Live2DModelUnity CreateModel()
    {
        #region 模型設定
        Live2DModelUnity model = Live2DModelUnity.loadModel(modelFile.bytes);
        model.setRenderMode(Live2D.L2D_RENDER_DRAW_MESH_NOW);

        #region 貼圖設定
        for (int i = 0; i < textureFiles.Length; i++)
        {
            // Texture indexes follow the order of textureFiles, and each starts at white (full
            // brightness).
            model.setTexture(i, textureFiles[i]);
            model.setTextureColor(i, 1.0f, 1.0f, 1.0f);	//	For Unity4.0
        }
        #endregion

        float canvasWidth = model.getCanvasWidth();
        // Maps the canvas width to both axes with y flipped, so a square of canvasWidth units
        // fills the transform's unit space. Each copy loads the same file, so the value is the
        // same whichever copy sets it last.
        live2DCanvasPos = Matrix4x4.Ortho(0, canvasWidth, canvasWidth, 0, -50.0f, 50.0f);
        #endregion

        return model;
    }

    private void SetMotion(Live2DModelUnity model)
    {
        // The first render pass with no expression set starts the default motion.
        if (currentExpression == null)
            SetExpression(StoryEnum.Expression.Default);

        if (!hasMotion)
            return;

        motionMgr.updateParam(model);
    }

    private void SetPhysics(Live2DModelUnity model)
    {
        if (physics == null)
            return;

        physics.updateParam(model);
    }

    private void SetAudio()
    {
        if (!isSpeaker)
            return;

        if (audioSource == null || audioSource.clip == null)
            return;

        #region Calculate Sound Frequency
        float volume = 0;

        // Written back to the field, so values outside 1 to 100 in the inspector are corrected on
        // the first speaking frame.
        scaleVolume = Mathf.Clamp(scaleVolume, 1, 100);

        Func<float> calculateSoundFreq = () =>
        {
            // Averages the absolute value of 256 output samples from channel 0, giving a rough
            // loudness between 0 and about 1.
            var samples = new float[256];
            var total = 0f;

            audioSource.GetOutputData(samples, 0); // fill array with samples
            foreach (float sample in samples)
            {
                total += Mathf.Abs(sample);
            }
            return total / 256;
        };

        // Small changes blend slowly, drops medium, rises fast: last 0.1 and now 0.2 give 0.11;
        // last 0.5 and now 0.1 give 0.38; last 0 and now 0.5 give 0.4.
        if (smoothing)
        {
            float now = calculateSoundFreq();
            if (Mathf.Abs(lastVolume - now) < 0.2f)
            {
                volume = lastVolume * 0.9f + now * 0.1f;
            }
            else if (lastVolume - now > 0.2f)
            {
                volume = lastVolume * 0.7f + now * 0.3f;
            }
            else
            {
                volume = lastVolume * 0.2f + now * 0.8f;
            }

            lastVolume = volume;
        }
        else
        {
            volume = calculateSoundFreq();
        }
        #endregion

        // The mouth opening is loudness times scale, e.g. 0.02 × 50 = 1.
        live2DModels[0].setParamFloat("PARAM_MOUTH_OPEN_Y", volume * scaleVolume);

        if (currentExpression == StoryEnum.Expression.Default && defaultMotion != null)
        {
            // During silence the default motion's fade-in is 0; while sound plays it is the full
            // default fade-in.
            defaultMotion.setFadeIn(volume == 0 ? 0 : DEFAULT_MTN_FADE_IN_MSEC);
        }
    }

    public void ShowLive2D(Camera rCamera = null)
    {
        Init();
        // Unlike ShowChar, this turns on mouth sync whatever the CharDetail says, and it can pin
        // drawing to one camera.
        isSpeaker = true;
        SetRenderCamera(rCamera);
    }

    public void SetSpeaker(string clipName)
    {
        // An empty name switches the mouth to the shared story character audio source without
        // loading anything.
        if (string.IsNullOrEmpty(clipName))
        {
            audioSource = StorySystem.Inst.StoryAudioManager.CharAudio;
            return;
        }

        if (audioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();

        // When sound effects are muted, the local AudioSource exists but no clip is loaded, so the
        // mouth stays still.
        if (SoundManager.Inst.IsSEMute())
            return;

        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(clipName, (AudioClip clip) => {
            if (clip == null || isStopSpeaker)
                return;

            audioSource.clip = clip;
            audioSource.loop = false;
            audioSource.Play();
        }));
    }

    public void StopSpeak()
    {
        isStopSpeaker = true;
        if (audioSource == null)
            return;
        if (audioSource.isPlaying)
            audioSource.Stop();
    }

    public void OpenTouchMode(Action _onTouch)
    {
        if (touchArea == null)
        {
            touchArea = gameObject.AddComponent<BoxCollider>();
            // The size is in the object's local units; the collider is added once and reused by
            // later calls.
            touchArea.size = new Vector3(550, 640, 1);
        }
        onTouch = _onTouch;
    }

    void OnClick()
    {
        // Calls whatever handler OpenTouchMode last stored; nothing happens before touch mode is
        // opened.
        if (onTouch != null)
            onTouch();
    }

    /// <summary>
    /// 顯示Live2D表情
    /// </summary>
    public void ShowLive2DExpression(StoryEnum.Expression expression)
    {
        // Unlike SetExpression, this restarts the motion even when the expression is already
        // playing.
        StopCoroutine("StartMotion");
        StartCoroutine("StartMotion", expression);
    }

    /// <summary>
    /// 顯示Live2D表情
    /// </summary>
    public void ShowLive2DExpression(Live2dActData live2dData)
    {
        ShowLive2DExpression((StoryEnum.Expression)(int)Enum.ToObject(typeof(StoryEnum.Expression), live2dData.expression));
        // An empty value or "-1" means the action has no voice line, so any current speech is
        // stopped.
        if (string.IsNullOrEmpty(live2dData.sound) || live2dData.sound == "-1")
        {
            StopSpeak();
        }
        else
        {
            // The sound field is a comma-separated list of clip names; one is picked at random,
            // e.g. "a,b" plays a or b.
            var data = live2dData.sound.Split(',');
            SetSpeaker(data[UnityEngine.Random.Range(0, data.Length)]);
        }
    }

    /// <summary>
    /// 隨機顯示Live2D表情
    /// </summary>
    public void RandomShowLive2DExpression(PartnerData partnerData)
    {
        if (partnerData == null)
            return;

        // A partner with no action group falls back to a random expression chosen from the motion
        // files.
        if (partnerData.live2dActGroup == null || partnerData.live2dActGroup.Length <= 0)
        {
            RandomShowLive2DExpression();
            return;
        }
        // 開啟同類型的隨機表情
        ShowLive2DExpression(partnerData.live2dActGroup[UnityEngine.Random.Range(0, partnerData.live2dActGroup.Length)]);
    }

    /// <summary>
    /// 隨機顯示Live2D表情
    /// </summary>
    public void RandomShowLive2DExpression()
    {
        int randomExpression = -1;
        TextAsset motion = null;
        bool hasCandidate = false;
        // Looks for at least one non-empty slot whose expression (index + 2) differs from the
        // current one, so the retry loop below can finish.
        for (int i = 0; i < mtnFiles.Count; i++)
            if (mtnFiles[i] != null && i + 2 != (int?)currentExpression)
                hasCandidate = true;
        if (!hasCandidate)
            return;
        // Retries until it hits a non-null motion file other than the current expression; returns
        // early above if no such slot exists.
        while (motion == null)
        {
            // Random.Range with ints excludes the upper bound, so the index always falls inside
            // mtnFiles.
            randomExpression = UnityEngine.Random.Range(0, mtnFiles.Count);
            if (randomExpression + 2 == (int?)currentExpression)
                continue;
            motion = mtnFiles[randomExpression];
        }
        // The random index is offset by two to match the minus-two slot indexing used in
        // StartMotion.
        SetExpression((StoryEnum.Expression)(randomExpression + 2));
    }

    public void Close()
    {
        // Only stops drawing; motions, audio and the GameObject keep running.
        isShow = false;
    }

    public void SetRenderCamera(Camera rCamera)
    {
        // Null removes the camera filter, so the model draws for every camera.
        renderCamera = rCamera;
    }
}
