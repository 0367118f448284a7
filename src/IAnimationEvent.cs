/*
 * Receives animation events by method name on an animated object and turns them into effects,
 * camera shakes, sounds, summoned copies, animator pauses, and collider or movement switches. A
 * StopAnimator built in Awake from this object's Animator is ticked in every Update, so a pause
 * started by an event ends on its own. Actor and ActorView are looked up on the same object and
 * cached.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Linq;

using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.ActorPackage;


public class IAnimationEvent : MonoBehaviour
{
    Actor actor;
    ActorView actorView;
    StopAnimator stopAni;

    void Awake()
    {
        stopAni = new StopAnimator(GetComponent<Animator>());
    }

    void PlayEffectRoot(string assetId)
    {
        // Only an ActorView on this same object plays the effect; without one, the event is
        // ignored.
        var view = GetActorView();
        if (view != null)
        {
            GetActor();
            view.PlayEffect(assetId);
        }
    }

    void PlayShake(string value)
    {
        if (CameraManager.instance == null)
            return;

        // Only "0", "1" and "2" trigger a shake, at the matching level; any other value does
        // nothing.
        if (value == "0")
        {
            CameraManager.instance.Shake(0);
        }
        else if (value == "1")
        {
            CameraManager.instance.Shake(1);
        }
        else if (value == "2")
        {
            CameraManager.instance.Shake(2);
        }

    }
    //[Animation frame name, Pause time]
    void StopAnimator(string value)
    {
        // For example, "0,0.5" sets the Animator speed to 0 for half a second.
        stopAni.Stop(value);
    }

    void Update()
    {
        stopAni.Update();
    }

    //[GameObject name]
    void NotifyActiveGameObject(string name)
    {
        // Every matching object under this transform is activated, not only the first one.
        foreach (var x in transform.FindGameObjects(name))
        {
            x.SetActive(true);
        }
    }

    //[GameObject name]
    void OnSummon(string name)
    {
        var go = transform.FindGameObjects(name);
        if (go.Length == 0)
        {
            Debug.LogError(string.Format("'{0}'", name));
            return;
        }

        // Only the first match is copied, and the original stays in place; the copy goes under the
        // scene root with the same world position and rotation.
        var original = go[0];
        var clone = Instantiate(original);
        clone.SetActive(true);
        clone.transform.parent = SceneRoot.go.transform;
        clone.transform.position = go[0].transform.position;
        clone.transform.rotation = go[0].transform.rotation;
        clone.transform.localScale = go[0].transform.lossyScale;
    }

    //[AssetId]
    void OnSummonFromAB(string assetId)
    {
        StartCoroutine(Instantiate(assetId));
    }

    IEnumerator Instantiate(string assetId)
    {
        // The id is added to a new asset work, and the coroutine waits for that work before
        // loading. A null result is logged and ends the summon.
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.Add(assetId);

        yield return StartCoroutine(assetWork.Wait());

        var original = assetWork.Load<GameObject>(assetId);
        if (original == null)
        {
            Debug.LogError(string.Format("'{0}'", assetId));
            yield break;
        }
        var clone = Instantiate(original);
        clone.SetActive(true);
        clone.transform.parent = SceneRoot.go.transform;
        // Unlike OnSummon, the copy takes this object's world position and rotation, with the
        // loaded asset's own scale.
        clone.transform.position = transform.position;
        clone.transform.rotation = transform.rotation;
        clone.transform.localScale = original.transform.lossyScale;
    }

    //[Effect Id]
    void OnPlaySound(string id)
    {
        IAudioModule audioModule = TeldatiaModuleManager.audioMoule;        
        // Without an audio module, the sound event is skipped.
        if (audioModule != null)
        {
            audioModule.PlaySE(id);
        }
    }

    //[Effect asset] SA5-70-30-30, 1, 2
    void OnPlayFromAsset(string assetId)
    {
        var args = (
            from x in assetId.Split(',')
            select x.Trim()).ToArray();

        var view = GetActorView();
        var level = args[0].ToInt();

    }

    Actor GetActor()
    {
        // A missing component stays null, so the lookup repeats on each call until one exists.
        if (actor == null) actor = GetComponent<Actor>();
        return actor;
    }

    ActorView GetActorView()
    {
        if (actorView == null) actorView = GetComponent<ActorView>();
        return actorView;
    }

    void OnSummonEffect(string assetId)
    {
        StartCoroutine(SummonEffect(assetId));
    }

    IEnumerator SummonEffect(string assetId, bool skill = false)
    {
        yield break;
    }

    void OnAddInvincible()
    {

    }

    void OnRemoveInvincible()
    {
        
    }

    /// <summary>
    /// 怪物開啟碰撞
    /// </summary>
    public void OpenColider()
    {
        GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 怪物關閉碰撞
    /// </summary>
    public void CloseColider()
    {
        GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// 怪物開啟重力
    /// </summary>
    public void OpenYMove()
    {
        // Searches this object and its parents for an Actor, while the collider methods act only
        // on this object.
        var actor = GetComponentInParent<Actor>();
        if (actor != null)
        {
            actor.isYMove = true;
        }
    }

    /// <summary>
    /// 怪物關閉重力
    /// </summary>
    public void CloseYMove()
    {
        Actor actor = GetComponentInParent<Actor>();
        if (actor != null)
        {
            actor.isYMove = false;
        }
    }

    /// <summary>
    /// 怪物改變血量
    /// </summary>
    /// <param name="value"></param>
    void SetHp(int value)
    {
        // The Actor is taken from the direct parent, and value is passed to its model's SetHp with
        // true as the second argument.
        var parentActor = transform.parent.GetComponent<Actor>();

        parentActor.model.SetHp(value, true);
    }
}
