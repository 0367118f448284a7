/*
 * Keeps a pool of effect instances under this view and plays them by asset id. When no idle
 * instance exists, the asset is loaded and CreateCount inactive copies are made; the first is
 * played at once and the rest wait for reuse. Animator effects go in aniList and return to the
 * pool when their animator reaches the End state. Plain effects go in gbList and are turned off
 * after a set time. An instance counts as free while it is inactive and its name equals the
 * requested asset id.
 */
using Assets.Scripts.Battle.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Battle.View
{
    public class BaseView : BaseComponet
    {
        public enum ControlType
        {
            Animator,
            GameObject,     //if 還要再拆分Partical/Animation
            Time
        }

        /// <summary>
        /// When no free instance exists, three are created: one plays now and two stay ready for
        /// later calls.
        /// </summary>
        private const int CreateCount = 3;
        /// <summary>
        /// Maps a pooled root to the Animator on its Ani child; only roots that have one are
        /// registered.
        /// </summary>
        protected Dictionary<GameObject, Animator> aniList;
        /// <summary>
        /// Pooled roots of GameObject and Time effects.
        /// </summary>
        protected List<GameObject> gbList;

        /// <summary>
        /// Invoked on every created instance before any per-call callback.
        /// </summary>
        public Action<GameObject> createAction;

        public BaseView()
        {
            // Filled in the constructor, so both collections exist before any lookup runs.
            aniList = new Dictionary<GameObject, Animator>();
            gbList = new List<GameObject>();
        }

        public GameObject GetAniGb(Animator ani)
        {
            // The Animator sits on the Ani child, so its parent is the pooled root.
            return ani.transform.parent.gameObject;
        }
        //GameObject特效才需要,舊版動畫沒有廻收
        public Animator GetAnimator(GameObject gb)
        {
            // Looks only for a direct child named Ani and returns null when that child is absent.
            Transform gbAni = gb.transform.Find("Ani");
            if (gbAni == null)
            {
                return null;
            }
            return gbAni.GetComponent<Animator>();
        }

        //load and create
        public IEnumerator CreateEffect(ControlType type, string assetId, int count = 1, Action<GameObject, int> func = null)
        {

            // Gives up when there is no asset module or no id; nothing is created and no callback
            // runs.
            if (TeldatiaModuleManager.assetModule == null)
            {
                yield break;
            }

            if (assetId == null)
            {
                yield break;
            }

            yield return StartCoroutine ( TeldatiaModuleManager.assetModule.LoadAsset(
                    assetId,
                    new Action<GameObject>(( prefab ) => {
                        // A missing prefab is only logged, and the overload below then returns
                        // without creating anything.
                        if (prefab == null) {
                        TeldatiaDebug.Log("元件沒載入" + assetId);
                    }

                    CreateEffect(type,prefab,count,func);
                } ) ) );
        }

        public void CreateEffect(ControlType type, GameObject prefab, int count =1, Action<GameObject,int> func = null) {

            if (prefab == null) {
                return;
            }

            // SpecialSkill prefabs get a single copy per call, whatever count asks for.
            if (prefab.name.Contains("SpecialSkill")) {
                count = 1;
            }

            GameObject gb = null;
            // Each copy is parented to this view and turned off, which makes it free for the
            // lookups below.
            for (int i = 0; i < count; i++) {
                //創造
                gb = CreateUtils.CreateByPrefab(prefab, transform);

                //關閉
                gb.SetActive(false);

                //紀錄
                if (type == ControlType.Animator)
                {
                    Animator ani = GetAnimator(gb);
                    // An Animator-type copy without an Ani animator is created but not registered,
                    // so it is never handed out again.
                    if (ani != null)
                    {
                        aniList.Add(gb, ani);
                    }
                }
                else if (type == ControlType.GameObject || type == ControlType.Time)
                {
                    gbList.Add(gb);
                }

                //特效設定(新手引導用)
                if (createAction != null) {
                    createAction (gb);
                }

                //迴圈建立後作些客製化設定
                if (func != null) {
                    // func receives the copy index, which the play methods use to play only copy
                    // 0.
                    func (gb, i);
                }
            }
        }

        //GameObject特效
        public Animator GetCanUseAni(string name)
        {
            //尋找可用gameObject
            GameObject gb = aniList.Keys.FirstOrDefault(
                        (x) =>
                       {
                           // Skips destroyed instances, which Unity compares equal to null.
                           if (x == null)
                           {
                               return false;
                           }
                           // Free means inactive and named exactly as requested, so reuse depends
                           // on the instance name matching the asset id.
                           if (x.activeSelf == false && x.name == name)
                           {
                               return true;
                           }
                           return false;
                       });
            if (gb != null)
            {
                return aniList[gb];
            }
            return null;
        }

        //Partical/Animation特效
        //type=GameObject/Time
        public GameObject GetCanUseGb(string name)
        {
            //尋找可用gameObject
            GameObject gb = gbList.FirstOrDefault(
                 (x) =>
                 {
                     // Same free-instance rule as GetCanUseAni, applied to gbList.
                     if (x.gameObject == null)
                     {
                         return false;
                     }
                     if (x.gameObject.activeSelf == false && x.gameObject.name == name)
                     {
                         return true;
                     }
                     return false;
                 });
            return gb;
        }

        //Partical/Animation特效
        public void PlayEffect(string assetId, Vector3? pos, Transform parent = null, Action<GameObject> initfunc = null, Action<GameObject> playfunc = null)
        {
            GameObject gb = GetCanUseGb(assetId);
            if (gb == null)
            {
                // initfunc runs for all three new copies, while play and playfunc run only for
                // copy 0.
                StartCoroutine(CreateEffect(ControlType.GameObject, assetId, CreateCount, ((gbObj, i) =>
                {
                    if (i == 0)
                    {
                        PlayEffect(gbObj, pos, parent);

                        if (playfunc != null)
                        {
                            playfunc(gbObj);
                        }
                    }

                    if (initfunc != null)
                    {
                        initfunc(gbObj);
                    }
                })));
            }
            else
            {
                

                // A reused instance is played first, then playfunc and initfunc run on it.
                PlayEffect(gb, pos, parent);

                if (playfunc != null)
                {
                    playfunc(gb);
                }

                if (initfunc != null)
                {
                    initfunc(gb);
                }
            }
        }

        //GameObject特效
        public void PlayEffectWithRecycle(string assetId, Vector3? pos, Transform parent = null, Action<GameObject> initfunc = null, Action<GameObject> playfunc = null, float speed = 1)
        {
            // Unlike PlayEffect, initfunc runs here before the effect is played.
            Animator ani = GetCanUseAni(assetId);
            if (ani == null)
            {
                //原本不支援Animator類型,另啟Coroutine原實做
                StartCoroutine(CreateEffect(ControlType.Animator, assetId, CreateCount, ((gb, i) =>
                {
                    if (initfunc != null)
                    {
                        initfunc(gb);
                    }

                    if (i == 0)
                    {
                        // ani, captured from above, is set to the first new copy's animator; when
                        // the copy has none it is logged and not played.
                        ani = GetAnimator(gb);
                        if (ani == null)
                        {
                            Debug.Log(assetId + " 沒有animator");
                            return;
                        }
                        // Only copy 0 gets speed here; reused copies get theirs in the branch
                        // below.
                        ani.speed = speed;
                        PlayEffectWithRecycle(ani, pos, parent);

                        if (playfunc != null)
                        {
                            playfunc(gb);
                        }
                    }
                })));
            }
            else
            {
                //設定播放速度
                ani.speed = speed;

                GameObject gb = GetAniGb(ani);
                if (initfunc != null)
                {
                    initfunc(gb);
                }

                PlayEffectWithRecycle(ani, pos, parent);

                if (playfunc != null)
                {
                    playfunc(gb);
                }
            }
        }

        //Partical/Animation特效
        public void PlayEffectWithTimeRecycle(string assetId, Vector3? pos, float time, Transform parent = null, Action<GameObject> initfunc = null, Action<GameObject> playfunc = null)
        {
            GameObject gb = GetCanUseGb(assetId);
            if (gb == null)
            {
                // Same create-then-play-copy-0 flow as PlayEffect, but followed by a timed
                // turn-off.
                StartCoroutine(CreateEffect(ControlType.GameObject, assetId, CreateCount, ((gbObj, i) =>
                {
                    if (i == 0)
                    {
                        PlayEffectWithTimeRecycle(gbObj, pos, time, parent);

                        if (playfunc != null)
                        {
                            playfunc(gbObj);
                        }
                    }


                    if (initfunc != null)
                    {
                        initfunc(gbObj);
                    }
                })));
            }
            else
            {
                PlayEffectWithTimeRecycle(gb, pos, time, parent);

                if (playfunc != null)
                {
                    playfunc(gb);
                }

                if (initfunc != null)
                {
                    initfunc(gb);
                }
            }
        }

        private void PlayEffect(GameObject gb, Vector3? pos, Transform parent = null)
        {
            //位置
            if (parent != null)
            {
                // With a parent, the effect snaps to the parent's origin; a given pos then
                // overrides that with a world position.
                gb.transform.parent = parent;
                gb.transform.localPosition = Vector3.zero;
            }
            if (pos != null)
            {
                gb.transform.position = pos.Value;
            }

            //開啟
            if (gb.activeSelf == false)
            {
                gb.SetActive(true);
            }
        }

        //GameObject特效
        public void PlayEffectWithRecycle(Animator ani, Vector3? pos, Transform parent = null)
        {
            GameObject gb = GetAniGb(ani);

            //開啟
            PlayEffect(gb, pos, parent);

            // The coroutine runs on this view, so the effect is recycled even after being
            // reparented elsewhere.
            StartCoroutine(Recycle(ani));
        }

        //Partical/Animation特效
        public void PlayEffectWithTimeRecycle(GameObject gb, Vector3? pos, float time, Transform parent = null)
        {
            //開啟
            PlayEffect(gb, pos, parent);

            StartCoroutine(Recycle(gb, time));
        }

        //廻收特效
        public IEnumerator Recycle(Animator ani)
        {
            // Polls once a frame until layer 0 reaches a state named End, which marks the effect
            // as finished.
            while (true)
            {
                if (ani == null)
                {
                    // Stops without recycling if the effect was destroyed in the meantime.
                    yield break;
                }
                //死後運行過久出現Missing錯誤,增加row_180
                if (ani.GetCurrentAnimatorStateInfo(0).IsName("End"))
                {
                    break;
                }
                yield return null;
            }

            GameObject gb = GetAniGb(ani);

            //reset
            if (gb.transform.parent != transform)
            {
                // Moves the effect back under this view and resets its local transform, so the
                // next play starts from identity before it is turned off.
                gb.transform.parent = transform;
            }
            gb.transform.localPosition = Vector3.zero;
            gb.transform.localRotation = Quaternion.Euler(0, 0, 0);
            gb.transform.localScale = Vector3.one;

            //關閉
            gb.SetActive(false);
        }

        //廻收GameObject
        public void Recycle(GameObject obj)
        {

            //reset
            if (obj.transform.parent != transform)
            {
                // Unlike the Animator recycle, position, rotation and scale are left as they are.
                obj.transform.parent = transform;
            }
            obj.SetActive(false);
        }

        //for time 回收
        private IEnumerator Recycle(GameObject gb, float sec)
        {
            // Waits in scaled game time and then only turns the object off, so it stays under
            // whatever parent it was played with.
            yield return new WaitForSeconds(sec);
            gb.SetActive(false);
        }
    }
}
