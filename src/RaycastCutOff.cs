/*
 * Stops scenery between this camera and hitTarget from blocking the view by casting rays from the
 * camera toward the target. CutOffAndShow moves blockers onto the CameraEffectOnly layer, which it
 * drops from this camera's culling mask, and puts back each object's saved layer once no ray hits
 * it. StopCut, RecoverCutOff and OnDestroy restore every saved layer. Other routines hide blockers
 * by disabling MeshRenderers or deactivating objects. Every loop works only while isStarted is
 * true, and only StartCut sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class RaycastCutOff : MonoBehaviour   //  射出光線遮蔽用
{

    [Tooltip("目標")]
    public GameObject hitTarget;  //  被射出的物體


    //  實作上的其他射線(為了讓視角比較好不要剛好被遮住，又不用把遮蔽範圍放太大)
    //  可視情況增加 y 值(高度)
    public List<Vector3> OtherLocalPosition = new List<Vector3>
    {
        new Vector3(0f, 1f, 0f),
        new Vector3(0f, 3.5f, 0f),

        new Vector3(0f, 0.5f, 0f),

        new Vector3(1f, 1f, 1f),
        new Vector3(-1f, 1f, -1f),
        
        
    };

    //  紀錄被消掉的物件
    private Dictionary<int, Collider> hitList = new Dictionary<int, Collider>();  //  (id, collider)

    //  想回復原本的layer 額外設的結構
    private Dictionary<int, CutOffData> hitStructList = new Dictionary<int, CutOffData>();


    /// <summary>
    /// Pairs an object moved to the cut-off layer with the layer it had before, so it can be put
    /// back.
    /// </summary>
    struct CutOffData
    {
        public GameObject cutObject;
        public int defaultLayer;

        public CutOffData(GameObject obj,int layer)
        {
            this.cutObject = obj;
            this.defaultLayer = layer;
        }

    }




    /// <summary>
    /// Ray hits from the latest and previous CutOffOn calls; OnDisable also uses oldHits to turn
    /// renderers back on.
    /// </summary>
    RaycastHit[] hits, oldHits;
    Camera rayCamera;

    /// <summary>
    /// Gates every loop below; set true only by StartCut, cleared by StopCut and ShowAll.
    /// </summary>
    private bool isStarted;

    // Use this for initialization
    void Start()
    {
        rayCamera = this.GetComponent<Camera>();
    }

    private void OnDisable()
    {
        // Turns back on the MeshRenderer of each collider CutOffOn last recorded, so disabling
        // this component does not leave them invisible; destroyed colliders are skipped.
        if (oldHits != null && oldHits.Count() > 0)
        {
            foreach(var hit in oldHits)
            {
                if (hit.collider == null || hit.collider.gameObject == null)
                    continue;

                var mesh = hit.collider.gameObject.GetComponent<MeshRenderer>();
                if (mesh != null)
                {
                    mesh.enabled = true;
                }
            }
        }

    }

    public void StartCut()
    {
        // Must be set before the coroutine starts, because the loop tests it at once. Each call
        // starts another loop, so two calls leave two loops running.
        isStarted = true;
        StartCoroutine(CutOffAndShow());
    }

    public void StopCut()
    {
        // Clearing the flag ends the running loop when it next checks its condition after a yield.
        isStarted = false;
        
        StopCoroutine(CutOffAndShow());

        // Puts each recorded object back on its saved layer and empties the record, so a later
        // StartCut saves fresh default layers.
        if (hitStructList != null && hitStructList.Count > 0)
        {
            foreach (var hit in hitStructList)
            {
                if (hit.Value.cutObject != null)
                    hit.Value.cutObject.SetLayerRecursively(hit.Value.defaultLayer);
            }
            hitStructList.Clear();
        }
	}


	//	取出實作上的射線所需的碰撞資訊
	RaycastHit[] GetHit(GameObject target)
	{
		// Casts one ray per OtherLocalPosition offset, from this object toward the target's
		// position plus that offset (world axes, unrotated), only as long as that distance, so
		// only colliders in between come back. The five default offsets give five rays, and a
		// collider crossed by several rays appears once per ray.
		List<RaycastHit> result = new List<RaycastHit>();
		foreach (var offset in OtherLocalPosition)
		{
			Vector3 targetLocalPosition = target.transform.position + offset;
			result.AddRange(Physics.RaycastAll(this.transform.position, Vector3.Normalize(targetLocalPosition - this.transform.position), 
				Vector3.Distance(targetLocalPosition, this.transform.position)));
		}
		return result.ToArray();
	}

    IEnumerator CutOffAndShow()
    {
        var layer = LayerMask.NameToLayer("CameraEffectOnly");

        var otherCamera = this.gameObject.GetComponent<Camera>();
        // Clearing this bit hides every object moved to the layer from this camera; with layer 8,
        // for example, the mask is ANDed with ~256.
        otherCamera.cullingMask &= ~(1 << layer);


        while (isStarted)
        {
            if (hitTarget != null)
            {
                var hits = GetHit(hitTarget);
                List<int> hitIds = new List<int>(); 
                foreach (var hit in hits)
                {
                    // Hits on a Hero or Monster, or on a child whose direct parent has one, are
                    // never cut off; only the immediate parent is checked.
                    var master = hit.collider.gameObject;

                    // 打到人就先略過不遮
                    if (master.GetComponent<Hero>() != null)
                        continue;

                    if (master.GetComponent<Monster>() != null)
                        continue;

                    var parent = master.transform.parent;

                    #region 在用射線時可以把判斷加在這行的 &&  來過濾刻意不想遮的對象
                    if (master != hitTarget && master.activeInHierarchy && (parent == null || (parent.GetComponent<Hero>() ==null && parent.GetComponent<Monster>() == null)))
                    {
                        // Saves the layer only on the first hit, so later hits keep the original
                        // layer rather than CameraEffectOnly from an earlier frame.
                        if (!hitStructList.ContainsKey(hit.collider.gameObject.GetInstanceID()))
                        {
                            hitStructList.Add(hit.collider.gameObject.GetInstanceID(), 
                                new CutOffData(hit.collider.gameObject, hit.collider.gameObject.layer));
                        }

                        hit.collider.gameObject.SetLayerRecursively(layer);
                        hitIds.Add(hit.collider.gameObject.GetInstanceID());
                    }
                    #endregion
                }

                // Objects not hit this frame get their saved layer back but stay in hitStructList,
                // so that entry is reused if they are hit again.
                if (hitStructList != null && hitStructList.Count > 0)
                {
                    foreach (var hit in hitStructList)
                    {
                        if (!hitIds.Contains(hit.Value.cutObject.GetInstanceID()))
                        {
                            if (hit.Value.cutObject != null)
                            {
                                hit.Value.cutObject.SetLayerRecursively(hit.Value.defaultLayer);
                            }
                        }
                    }
                }
            }

            yield return null;
        }
    }

    //  射線消除
    IEnumerator CutOffOnly()
    {
        // Deactivates each hit object except the target and records it by GameObject id, so
        // ShowAll can reactivate it; objects already inactive are skipped.
        while (isStarted)
        {
            if (hitTarget != null)
            {
                var hits = GetHit(hitTarget);
                foreach (var hit in hits)
                {
                    if (hit.collider.gameObject != hitTarget && hit.collider.gameObject.activeInHierarchy)
                    {
                        hit.collider.gameObject.SetActive(false);

                        if (!hitList.ContainsKey(hit.collider.gameObject.GetInstanceID()))
                        {
                            hitList.Add(hit.collider.gameObject.GetInstanceID(), hit.collider);
                        }
                    }
                }
            }

            yield return null;
        }


    }

    void ShowAll()
    {
        // Clearing isStarted ends any running loop; then each recorded GameObject is reactivated,
        // skipping destroyed ones, and the record is emptied.
        isStarted = false;
        if (hitList != null && hitList.Count > 0)
        {
            foreach (var hit in hitList)
            {
                if (hit.Value != null)
                    hit.Value.gameObject.SetActive(true);
            }
            hitList.Clear();
        }
    }

    void OnDestroy()
    {
        StopCut();
    }

    /// <summary>
    /// Inverts the usual setup: the mask keeps only CameraEffectOnly, so this camera draws just the
    /// actor, whose whole hierarchy is moved onto that layer and recorded for RecoverCutOff.
    /// </summary>
    public void CutOffAndShowActor(Actor actor)
    {
        int layer = LayerMask.NameToLayer("CameraEffectOnly");

        var otherCamera = this.gameObject.GetComponent<Camera>();
        otherCamera.cullingMask = 1 << layer;

        List<int> hitIds = new List<int>(); 
        var master = actor.gameObject;
        {
           
            SetLayerRecursively(actor.gameObject, layer);
        }
    }

    public void SetLayerRecursively(GameObject go, int layer)
    {
        // Includes inactive children. No id may already be in hitStructList, since Dictionary.Add
        // throws on a duplicate key, so RecoverCutOff must run between calls for the same actor.
        var trans = go.GetComponentsInChildren<Transform>(true);
        foreach (var comp in trans)
        {
            hitStructList.Add(comp.gameObject.GetInstanceID(), 
                new CutOffData(comp.gameObject, comp.gameObject.layer));

           
            comp.gameObject.layer = layer;
        }
    }

    public void RecoverCutOff()
    {
        if (hitStructList != null && hitStructList.Count > 0)
        {
            foreach (var hit in hitStructList)
            {
                if (hit.Value.cutObject != null)
                {
                    hit.Value.cutObject.SetLayerRecursively(hit.Value.defaultLayer);
                }
            }
            hitStructList.Clear();
        }
    }

   /// <summary>
   /// Records each hit collider by its Collider id, the target's included, and disables every hit
   /// renderer except the target's. Note that CutOffOnly keys hitList by GameObject id instead.
   /// </summary>
   public IEnumerator CutOffFunction()
    {
        while (isStarted)
        {
            // 用來遮蔽正打到角色的東西
            if (hitTarget != null)
            {
                var hits = GetHit(hitTarget);
                foreach (var newHit in hits)
                {
                    var _id = newHit.collider.GetInstanceID();
                    if (!hitList.ContainsKey(_id))
                    {
                        hitList.Add(_id, newHit.collider);
                    }

                    if (newHit.collider.gameObject == hitTarget)
                        continue;

                    //  射出的東西用Renderer遮蔽
                    var mesh = newHit.collider.gameObject.GetComponent<MeshRenderer>();
                    if (mesh != null)
                    {
                        mesh.enabled = false;
                    }

                }

                // A recorded renderer is switched back on only when its position leaves the
                // viewport horizontally (x below 0 or above 1); y is not checked, and this loop
                // never removes entries.
                if (rayCamera != null)
                {
                    List<int> keyList = new List<int>();
                    foreach (KeyValuePair<int, Collider> hit in hitList)
                    {
                        var screenPos = rayCamera.WorldToViewportPoint(hit.Value.gameObject.transform.position);
                        if (screenPos.x < 0f || screenPos.x > 1f) // 不在螢幕內
                        {

                            var _mesh = hit.Value.gameObject.GetComponent<MeshRenderer>();
                            if (_mesh != null)
                            {
                                _mesh.enabled = true;
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Casts a single ray toward the target's pivot, shortened by 0.5 units, and hides every hit
    /// renderer except the target's. The first call only stores the hits. Later calls turn back on
    /// the renderers of earlier hits absent from the new array, comparing whole RaycastHit values.
    /// </summary>
    void CutOffOn()
    {
        hits = Physics.RaycastAll(this.transform.position, Vector3.Normalize(hitTarget.transform.position - this.transform.position),
                        Vector3.Distance(hitTarget.transform.position, this.transform.position) - 0.5f);

        foreach (var hit in hits)
        {
            if (hit.collider.gameObject == hitTarget)
            {
                continue;
            }

            var mesh = hit.collider.gameObject.GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                mesh.enabled = false;
            }
        }

        if (oldHits == null)
        {
            oldHits = hits;
            return;
        }

        var shouldShow = oldHits.Where(oldHit => !hits.Contains(oldHit));

        foreach (var hit in shouldShow)
        {
            if (hit.collider == null)
            {
                continue;
            }

            if (hit.collider.gameObject == hitTarget)
            {
                continue;
            }

            var mesh = hit.collider.gameObject.GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                mesh.enabled = true;
            }
        }

        oldHits = hits;
    }

}
