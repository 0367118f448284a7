/*
 * Plays a named effect on a root object. It either reuses a matching Original effect already under
 * that root, or loads one from Resources, parks it inactive under the root and plays it. Playing
 * either activates the object itself or spawns an active Clone under a parent found by name, which
 * can then be detached from the root. Lookups match on name, so every instance gets its source's
 * name back.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.Linq;

//記錄特效內容，兩種類型(原始Original、複製Clone)
//預設為原始
public class EffectObject : MonoBehaviour
{
    public enum ObjectType
    {
        Original,
        Clone,
    }

    public enum ObjectAction
    {
        Instantiate,
        Active,
    }

    public enum ParentSpace
    {
        Global,
        Local,
    }

    [HideInInspector]
    public ObjectType type;
    public ObjectAction action;
    [Tooltip("在哪個空間尋找父節點")]
    public ParentSpace space;
    [Tooltip("父節點名稱")]
    public string parentTransformName;
    [Tooltip("複製行為完成時，是否脫離人物主體")]
    public bool isBreak = false;

    [System.NonSerialized]
    [HideInInspector]
    public GameObject root;

    // ex: name, args...
    public string[] args;

    // ex:
    // RippleFist, No.Go.Up, Red, Small
    // BeanThrow, Yo, 4
    // BlackSwordA, No.Stab, Loli
    public static void Instantiate(GameObject root, string text)
    {
        // [0] = Name
        // [1,N-1] = Args
        var args = (from x in text.Split(',')
                    select x.Trim()).ToArray();
        // For text such as "BeanThrow, Yo, 4", the name is "BeanThrow" and the args are "Yo" and
        // "4", each trimmed.
        var name = args[0];
        var pargs = (from x in args.Skip(1)
                     select x).ToArray();

        // Inactive children are included, so an effect parked inactive by LoadAsset is found and
        // reused on the next call instead of being loaded again.
        var ori = root.GetComponentsInChildren<EffectObject>(true).FirstOrDefault(x => x.name.Equals(name) && x.type == ObjectType.Original);

        if (ori == null)
            TeldatiaThread.Start(LoadAsset(root, name, pargs));
        else
        {
            ori.root = root;
            ori.args = pargs;
            ori.Play();
        }
    }

    static IEnumerator LoadAsset(GameObject root, string assetId, string[] args)
    {
        var original = Resources.Load<EffectObject>(assetId);
        yield return new WaitForSeconds(0.01f);

        var clone = Instantiate(original);
        clone.root = root;
        clone.gameObject.SetActive(false);
        // Instantiate adds "(Clone)" to a name, so the asset's name is restored here for the name
        // lookup to match later.
        clone.name = original.name;
        clone.args = args;
        clone.transform.parent = root.transform;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        clone.transform.localScale = original.transform.localScale;

        // With the Instantiate action, the parked object stays hidden and only serves as the
        // template for an active clone.
        clone.Play();
    }

    public void Play()
    {
        switch (action)
        {
            case ObjectAction.Instantiate:
                Instantiate();
                break;
            case ObjectAction.Active:
                Active();
                break;
        }
    }

    protected virtual EffectObject Instantiate()
    {
        var parent = FindParent();
        var effect = UnityEngine.Object.Instantiate(gameObject).GetComponent<EffectObject>();
        // Marking the copy as Clone keeps the root lookup from ever picking it as a template.
        effect.type = ObjectType.Clone;
        effect.gameObject.SetActive(true);
        effect.name = name;
        effect.args = args;
        effect.transform.parent = parent;
        effect.transform.localPosition = transform.localPosition;
        effect.transform.localRotation = transform.localRotation;
        effect.transform.localScale = transform.localScale;

        if (isBreak)
        {
            // Setting parent in Unity keeps the world pose, so the effect stays where it spawned
            // but moves under root's parent instead of the found parent.
            effect.transform.parent = root.transform.parent;
        }

        return effect;
    }

    protected virtual EffectObject Active()
    {
        gameObject.SetActive(true);
        return this;
    }

    /// <summary>
    /// Global searches the scene by name with GameObject.Find, and Local searches under this
    /// object. If no object has the name, the result is a null parent, which puts the effect at the
    /// scene's top level.
    /// </summary>
    Transform FindParent()
    {
        GameObject parent = null;
        switch (space)
        {
            case ParentSpace.Global:
                parent = GameObject.Find(parentTransformName);
                break;
            case ParentSpace.Local:
                parent = gameObject.FindInChildren(parentTransformName);
                break;
        }
        return parent == null ? null : parent.transform;
    }
}
