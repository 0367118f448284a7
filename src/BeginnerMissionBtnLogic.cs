/*
 * Holds a serialized sprite reference; every method body here is empty.
 */
using UnityEngine;

public class BeginnerMissionBtnLogic : MonoBehaviour
{
    [SerializeField]
    private UISprite RunaAnim;

    public void setRunaBtnLogic()
    { 
    }

    void Start()
    { 
    }


    void Update()
    { 
    }

}
