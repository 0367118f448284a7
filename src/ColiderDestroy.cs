/*
 * Destroys a chosen effect object when this collider touches a selected kind of object, whether by
 * collision or by trigger. Both entry points feed Check, and the _destroy flag lets only the first
 * match destroy the effect.
 */
using UnityEngine;

using Assets.Scripts.Battle.Controller.ActorPackage;

public class ColiderDestroy : MonoBehaviour
{
    [Tooltip("特效主體")]
    public GameObject effect;

    [Tooltip("碰到地板是否會刪除")]
    public bool floor = false;
    [Tooltip("碰到角色是否會刪除")]
    public bool hero = false;
    [Tooltip("碰到怪物是否會刪除")]
    public bool monster = false;
    private bool _destroy = false;


    void OnCollisionEnter(Collision collision)
    {
        Check(collision.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        Check(other.gameObject);
    }

    /// <summary>
    /// A floor is matched by FloorEvent on the hit object itself, while Hero and Monster are looked
    /// for on the hit object's parent.
    /// </summary>
    void Check(GameObject hitObject)
    {

        if (floor)
        {
            FloorEvent fe = hitObject.GetComponent<FloorEvent>();
            if (fe != null)
            {
                Destroy();
            }
        }

        if (hero)
        {
            Hero he = hitObject.transform.parent.GetComponent<Hero>();
            if (he != null)
            {
                Destroy();
            }
        }

        if (monster)
        {
            Monster mo = hitObject.transform.parent.GetComponent<Monster>();
            if (mo != null)
            {
                Destroy();
            }

        }
    }

    void Destroy()
    {
        if (_destroy) return;
        _destroy = true;
        // With an argument this call goes to Unity's Object.Destroy, not to the parameterless
        // method it sits in.
        Destroy(effect);
    }

}
