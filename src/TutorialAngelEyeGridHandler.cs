/*
 * When its tutorial tip activates, it finds the grid object numbered grid under AngelEyeMap and
 * moves the mission camera to it.
 */
using UnityEngine;

public class TutorialAngelEyeGridHandler : MonoBehaviour
{
    public int grid;
    void Start()
    {
    }

    void OnTutorialTipActive()
    {
        GameObject gridObject = GameObject.Find("AngelEyeMap/GridsParent/" + grid);
        if (gridObject)
        {
            StartCoroutine(MissionCountryView.Inst.MissionCountryCamera.Move(gridObject.transform));
        }
    }
}
