/*
 * Clicking the on-screen Play button sets count copies of an effect evenly around a ring of the
 * given radius. SetEffect reuses effectObj as slot 0 and fills the other slots with new instances
 * under the same parent. A later click destroys those instances before the ring is built again.
 */
using UnityEngine;

public class EffectCopyWithCenter : MonoBehaviour
{
    [Tooltip("特效物件")]
    public GameObject effectObj;

    [Tooltip("以此中心生成")]
    public Transform centerPoint;

    [Tooltip("數量")]
    public int count = 0;

    [Tooltip("生成與中心的距離")]
    public float distance = 0;

    private GameObject[] effect;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUILayout.Button("Play"))
        {
            // Slot 0 is effectObj itself, so only the copies from index 1 on are destroyed.
            if (effect != null)
            {
                for (int i = 1; i < effect.Length; i++)
                {
                    Destroy(effect[i].gameObject);
                }
            }
            SetEffect();
        }
    }


    void SetEffect()
    {
        effect = new GameObject[count];
        // The offset is centerPoint's forward direction times distance, and it is applied as a
        // local position under effectObj's parent.
        Vector3 centerVector = centerPoint.forward * distance;


        //設定
        effect[0] = effectObj;
        effect[0].transform.localPosition = Quaternion.AngleAxis(0, Vector3.up) * centerVector;
        effect[0].transform.eulerAngles = new Vector3(0, 0, 0);


        for (int i = 1; i < effect.Length; i++)
        {
            // With count 4, copies 1 to 3 sit at 90, 180 and 270 degrees around the up axis and
            // face those yaw angles.
            effect[i] = Instantiate(effectObj);
            effect[i].transform.parent = effect[0].transform.parent;
            // Float division: each step is 360/count degrees, so the ring closes evenly.
            effect[i].transform.localPosition = (Quaternion.AngleAxis(360f / effect.Length * i, Vector3.up) * centerVector);
            effect[i].transform.eulerAngles = new Vector3(0, 360f / effect.Length * i, 0);
        }
    }
}
