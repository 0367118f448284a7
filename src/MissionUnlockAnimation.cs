/*
 * Plays unlock announcements one after another. OpenUnlockAnimation adds a message and an optional
 * callback to a static queue. On first use it creates the single instance from its prefab, and it
 * starts the Show coroutine unless one is already running. Show takes each message off the queue,
 * displays it for the length of the first animation clip, hides the object and calls that
 * message's callback. When the queue is empty, Show clears the queue and its running flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任務解鎖特效.
/// 任務點解鎖.
/// 王國解鎖等.
/// </summary>
public class MissionUnlockAnimation : MonoBehaviour
{
    [SerializeField]
    UILabel unlockMessage;          // 解鎖訊息
    [SerializeField]
    Animator animator;              // 特效

    static MissionUnlockAnimation inst;
    static Queue<UnlockInfo> unlockInfos;   // 解鎖訊息
    /// <summary>
    /// Calls made while the prefab is loading only add to the queue. The Show started after loading
    /// finishes handles those messages too.
    /// </summary>
    static bool isCreating = false;         // 若創建中，則不初始創建過程
    bool isShowUnlock = false;              // 當有訊息解鎖時，則繼續放前一個訊息，不初始
    private class UnlockInfo
    {
        public UnlockInfo(string message, Action endFunc)
        {
            Message = message;
            Endfunc = endFunc;
        }
        public string Message {get; private set;}
        public Action Endfunc {get; private set;}
    }

    void OnDestroy()
    {
        inst = null;
        // Clearing the static fields on destroy means the next call creates a new instance and a
        // new queue.
        unlockInfos = null;
    }

    /// <summary>
    /// Reference by Code.
    /// </summary>
    public static void OpenUnlockAnimation(string message, Action endFunc = null)
    {
        if (unlockInfos == null)
        {
            unlockInfos = new Queue<UnlockInfo>();
        }
        unlockInfos.Enqueue(new UnlockInfo(message, endFunc));

        if (isCreating)
            return;

        Action show = new Action(() =>
        {
            // If Show is already looping, that loop picks up the new entry, so no second coroutine
            // starts.
            if (inst.isShowUnlock)
                return;

            ViewManager.Inst.StartCoroutine(inst.Show());
        });

        if (inst == null)
        {
            isCreating = true;
            ViewManager.Inst.StartCoroutine(
                TeldatiaModuleManager.assetModule.LoadAsset(typeof(MissionUnlockAnimation).Name, prefab =>
                {
                    // If the prefab does not load, nothing is created or shown.
                    if (prefab == null)
                        return;

                    inst = CreateUtils.CreateByPrefab<MissionUnlockAnimation>(prefab, MissionCountryView.Inst.transform, Vector3.forward * -500);
                    isCreating = false;
                    show();
                })
            );
        }
        else
        {
            show();
        }
    }

    IEnumerator Show()
    {
        while (unlockInfos.Count > 0)
        {
            if (inst == null)
                yield break;

            // Show
            gameObject.SetActive(true);
            isShowUnlock = true;
            UnlockInfo unlockInfo = unlockInfos.Dequeue();
            this.unlockMessage.text = unlockInfo.Message;
            TeldatiaDebug.Log("MissionUnlockAnimation.Show()：" + unlockInfo.Message);
            this.unlockMessage.MakePixelPerfect();
            // Each message stays visible for the length of the first clip in the animator's
            // controller.
            yield return new WaitForSeconds(this.animator.runtimeAnimatorController.animationClips[0].length);

            // The instance can be destroyed during the wait. In that case the loop stops without
            // hiding the object or calling back.
            if (inst == null)
                yield break;

            // Hide
            gameObject.SetActive(false);
            if (unlockInfo.Endfunc != null)
            {
                unlockInfo.Endfunc();
            }
        }
        isShowUnlock = false;
        // The queue is dropped once it is empty, and OpenUnlockAnimation creates a new one on its
        // next call.
        unlockInfos = null;
    }
}
