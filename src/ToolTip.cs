using UnityEngine;

/// <summary>
/// Holds a label for tooltip text; SetText does nothing if no label is assigned.
/// </summary>
public class ToolTip : MonoBehaviour {


    public UILabel textLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetText(string text) 
    {
        if (textLabel == null)
            return;

        textLabel.text = text;
    }

}
