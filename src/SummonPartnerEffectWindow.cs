/*
 * Plays the summon reveal of a partner. The window loads the partner model and a summon effect
 * under SceneRoot, plays the model's start animation, and shows a tap hint after hintDelaySeconds.
 * Closing is refused until the hint is visible; after that the window closes, stops its coroutines
 * and runs the end callback. OpenByResources reuses the live instance held in the static inst
 * field, or fetches the window first.
 */
using System.Collections;
using UnityEngine;

public class SummonPartnerEffectWindow : FrontView
{
    //可序列屬性
    [SerializeField]
    GameObject partnerModelCamera;

    [SerializeField]
    GameObject SceneRoot;

    [SerializeField]
    GameObject hint;

    [SerializeField]
    [Tooltip("多少秒後出現點擊提示")]
    float hintDelaySeconds = 3f;

    //屬性
    GameObject partnerModel;
    GameObject summonEffect;

    //參考物件
    PartnerData partnerData;

    System.Action onEndCallback;
    System.Action onStartCallback;
    //方法
    private static SummonPartnerEffectWindow inst;
    private void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    void Start()
    {
        hint.SetActive(false);
    }

    public static void OpenByResources(PartnerData partnerData, System.Action onStartCallback, System.Action onEndCallback)
    {
        //開視窗
        if (inst == null)
        {
            // With no live window, GetFrontView supplies one and the callback opens it once it is
            // available.
            GetFrontView<SummonPartnerEffectWindow>(delegate (SummonPartnerEffectWindow window)
            {
                window.OpenByScene(partnerData, onStartCallback, onEndCallback);
            });
        }
        else
        {
            inst.OpenByScene(partnerData, onStartCallback, onEndCallback);
        }
    }

    void OpenByScene(PartnerData partnerData, System.Action onStartCallback, System.Action onEndCallback)
    {
        this.partnerData = partnerData;
        this.onStartCallback = onStartCallback;
        this.onEndCallback = onEndCallback;
        hint.SetActive(false);
        // Objects from an earlier summon are destroyed so that a reopened window shows only the
        // new partner.
        if (partnerModel != null)
            Destroy(partnerModel);
        if (summonEffect != null)
            Destroy(summonEffect);
        base.Open();
        StartCoroutine(DoRoutine());
    }


    public override void OnClose()
    {
        //提示尚未出現時無法關閉，以免誤觸
        if (!hint.activeSelf)
            return;

        base.OnClose();

        // Any routine still running is stopped before the end callback, so a later step can't show
        // the hint on a closed window.
        StopAllCoroutines();

        //呼叫callback
        if (onEndCallback != null)
        {
            onEndCallback();
        }
    }

    IEnumerator DoRoutine()
    {
        if (onStartCallback != null)
        {
            // Runs before any asset starts loading.
            onStartCallback();
        }


        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, delegate (GameObject prefab)
        {
            GameObject instObj = Instantiate(prefab);
            instObj.transform.parent = SceneRoot.transform;
            // The model starts 10000 units above its parent and stays there while the effect
            // loads.
            instObj.transform.localPosition = Vector3.zero + Vector3.up * 10000;
            instObj.transform.localRotation= Quaternion.Euler(new Vector3(0, -180, 0));
            partnerModel = instObj;


        }));

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("SummonShowEffect",
            delegate (GameObject prefab)
            {
                GameObject instObj = Instantiate(prefab);
                instObj.transform.parent = SceneRoot.transform;
                instObj.transform.localPosition = Vector3.zero;
                summonEffect = instObj;

            }));

        //移到鏡頭前方
        partnerModel.transform.position += Vector3.up * 10000;
        // Raised by another 10000 units in world space, the model starts its animation; after one
        // frame it is placed back at its parent's origin.
        partnerModel.GetComponent<Animator>().Play("Kacha_Start");
        yield return null;
        partnerModel.transform.localPosition = Vector3.zero;

        //等待後，跳出提示點擊關閉
        yield return new WaitForSeconds(hintDelaySeconds);
        // Showing the hint is what lets OnClose go through.
        hint.SetActive(true);



    }

}
