/*
 * Copies the inspector-assigned monster model into a static field at Start.
 */
using UnityEngine;


public class ChangeMonster : MonoBehaviour {
    public static GameObject testMonster;

    public GameObject monsterModel;

    void Start() {
        ChangeMonster.testMonster = monsterModel;
    }
}
