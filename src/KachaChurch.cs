/*
 * Drives the church stage of the kacha sequence: camera animations on churchAni, the nun's walk,
 * and a group of light-ball eggs. LoadNunAndEggGroup must run first when nun is not assigned. It
 * loads both prefabs, places the nun under nun_position and fills eggParent from the children of
 * the spawned egg group. PlayChurchAnim_Start relies on nun being set. The animations are meant to
 * go Idle, Start, Result, Final; the nun is hidden on Idle and Result and shown on Start. The
 * ChangeClothes methods swap the main texture of the nun's material.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KachaChurch : MonoBehaviour {
    #region 成員
    private const string CHURCH_IDLE_ANIM = "Camera_Idle_Animation";
    private const string CHURCH_START_ANIM = "Camera1_Animation";
    private const string CHURCH_RESULT_ANIM = "Camera3_Animation_Test";
    private const string CHURCH_FINAL_ANIM = "Camera6_Animation_Test";

    private const string NUN_WALKING_ANIM = "Nun_Walking_Animation";

    public Transform effectParent;
    public Animator nun;
    public Animator churchAni;
    public SkinnedMeshRenderer nunRender;


    [Tooltip("修女貼圖一般")]
    public Texture NUN_Texture_1;
    [Tooltip("修女貼圖高級")]
    public Texture NUN_Texture_2;
    [Tooltip("修女貼圖更高級")]
    public Texture NUN_Texture_3;
    [Tooltip("修女位置")]
    public GameObject nun_position;

    [HideInInspector]
    public List<Transform> eggParent = new List<Transform>();

    private GameObject nun_object;

    private string egg_group_prefab_name = "LightBallGroup";
    private string nun_prefab_name = "Church_nun";
    private string nun_skinmesh_name = "Npc_01_Nun";
    #endregion

    /// <summary>
    /// 播放特定動畫
    /// </summary>
    public void PlayChurchAnim_Idle() {//入場站位動畫
        churchAni.Play(CHURCH_IDLE_ANIM);
        CloseNun();
    }

    /// <summary>
    /// Starts the camera animation, the looping BGM, the nun's walk from its first frame, and
    /// activates the first resultCount eggs.
    /// </summary>
    public void PlayChurchAnim_Start(int resultCount) {//彩蛋亮起動畫
        churchAni.Play(CHURCH_START_ANIM);
        TeldatiaModuleManager.audioMoule.PlayBGM("se_kacha_pary", true);
        PlayNunAnim();
        InitEggsSwitch(resultCount);
    }

    public void PlayChurchAnim_Result() {//結果轉場動畫
        CloseNun();
        churchAni.Play(CHURCH_RESULT_ANIM);
    }

    public void PlayChurchAnim_Final() {//抽選結果站位動畫
        churchAni.Play(CHURCH_FINAL_ANIM);
    }

    private void InitEggsSwitch(int resultCount) {
        // Example: resultCount 10 with 5 eggs activates eggs 0 to 4. Indexes past the list and
        // null entries are skipped rather than throwing.
        for (int i = 0; i < resultCount; i++) {
            if (i >= eggParent.Count) {
                continue;
            }
            if (eggParent[i] == null) {
                continue;
            }
            eggParent[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 關閉彩蛋群
    /// </summary>
    public void CloseEggParents() {
        foreach (Transform makeEggParent in eggParent) {
            if (makeEggParent == null) {
                continue;
            }
            makeEggParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 讀取修女及亮彩蛋資源
    /// </summary>
    public IEnumerator LoadNunAndEggGroup() {
        // An assigned nun, whether set in the Inspector or by an earlier load, ends the coroutine
        // at once, so the prefabs are loaded and instantiated only while nun is null.
        if (nun != null) {
            yield break;
        }
        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add(nun_prefab_name);
        work.Add(egg_group_prefab_name);
        // Both prefabs must finish loading before Load is called on them below.
        yield return StartCoroutine(work.Wait());

        GameObject nun_prefab = work.Load<GameObject>(nun_prefab_name);
        nun_object = NGUITools.AddChild(nun_position, nun_prefab);
        nun_object.transform.localPosition = Vector3.zero;
        nun = nun_object.GetComponent<Animator>();
        nunRender = nun_object.transform.FindChild(nun_skinmesh_name).GetComponent<SkinnedMeshRenderer>();


        GameObject lightBall = NGUITools.AddChild(this.gameObject, work.Load<GameObject>(egg_group_prefab_name));
        int ballCount = lightBall.transform.childCount;
        // Clearing first means eggParent holds only the children of the group just created.
        eggParent.Clear();
        for (int i = 0; i < ballCount; i++) {
            eggParent.Add(lightBall.transform.GetChild(i));
        }
    }

    /// <summary>
    /// 修女播動畫
    /// </summary>
    private void PlayNunAnim() {
        // No null check here, so this needs nun set by the Inspector or by LoadNunAndEggGroup.
        nun.gameObject.SetActive(true);
        nun.Play(NUN_WALKING_ANIM, 0, 0.0f);
    }

    private void CloseNun() {
        if (nun == null) {
            return;
        }
        nun.gameObject.SetActive(false);
    }

    #region 服裝飾處理
    public void ChangeClothesFriendOrOther() {
        // Setting the texture through material rather than sharedMaterial changes only this
        // renderer's own material instance; nunRender must be set before any of these calls.
        nunRender.material.mainTexture = NUN_Texture_1;
    }

    public void ChangeClothesNormal() {
        nunRender.material.mainTexture = NUN_Texture_2;
    }

    public void ChangeClothesRare() {
        nunRender.material.mainTexture = NUN_Texture_3;
    }
    #endregion
}
