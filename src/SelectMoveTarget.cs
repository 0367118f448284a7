/*
 * Waypoint that registers itself in HomepageManager's move target list and, when a partner model
 * enters its trigger, sends that model running to one of its next positions chosen at random.
 * Registration is tried in Awake and again in Start in case the manager was not ready yet, and
 * IsSetToManager stops a second add.
 */
using Assets.Scripts.Battle.Model;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class SelectMoveTarget : MonoBehaviour {

    [Tooltip("下個移動位置")]
    public GameObject[] NextPosition;

    protected List<GameObject> nextPosition = new List<GameObject>();

    private bool IsSetToManager = false;
    private bool isDestory = false;

    void Awake()
    {
        // The inspector array is copied into the list that OnTriggerEnter picks from.
        nextPosition.AddRange(NextPosition);

        if (HomepageManager.manager != null && HomepageManager.manager.moveTargetList != null)
        {
            HomepageManager.manager.moveTargetList.Add(this.gameObject);
            IsSetToManager = true;
        }
    }

	// Use this for initialization
	void Start () 
    {
        // 隊伍位置加入補丁
        transform.position = transform.position;

        // 檢查是否有加入移動推薦表
        if (!IsSetToManager && HomepageManager.manager != null && HomepageManager.manager.moveTargetList != null)
        {
            HomepageManager.manager.moveTargetList.Add(this.gameObject);
            IsSetToManager = true;
        }
	}

    public void OnDestroy() 
    {
        isDestory = true;    
    }
   

    public void OnTriggerEnter(Collider other)
    {
        // Only colliders whose parent is tagged AutoMoveTarget are handled.
        if (other.gameObject == null || other.gameObject.transform.parent == null || other.gameObject.transform.parent.tag != "AutoMoveTarget")
            return;

        var movePartnerRoot = other.gameObject.transform;       
        UIPartnerModelActor movePartner = movePartnerRoot.parent.GetComponent<UIPartnerModelActor>();
        if (movePartner == null)
            return;

        // The integer Range excludes its upper bound, so with three positions the index is 0, 1 or
        // 2.
        int rangeCut = Random.Range(0, nextPosition.Count);

        movePartner.SetMoveTarget(nextPosition[rangeCut].transform.position, AnimStateName.Run.ToString());
    }
	
}
