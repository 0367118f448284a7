/*
 * Anchors a widget to the UI root when play starts and applies stored relative and absolute
 * offsets to each side whose record flag is set. ExecuteInEditMode makes Start run in the editor
 * too, but it returns early unless the game is playing, so editing never changes the anchors.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RootAnchorTool : MonoBehaviour
{
    [SerializeField]
    private UIWidget widget = null;
    [SerializeField]
    private float leftRelative;
    [SerializeField]
    private float rightRelative;
    [SerializeField]
    private float topRelative;
    [SerializeField]
    private float bottomRelative;

    [SerializeField]
    private float leftAbsolute;
    [SerializeField]
    private float rightAbsolute;
    [SerializeField]
    private float topAbsolute;
    [SerializeField]
    private float bottomAbsolute;

    [SerializeField]
    private bool leftRecord = true;
    [SerializeField]
    private bool rightRecord = true;
    [SerializeField]
    private bool topRecord = true;
    [SerializeField]
    private bool bottomRecord = true;
    private void Start()
    {
        if (!Application.isPlaying)
            return;
        if(widget==null)
            return;
        // If no side is selected, the widget's anchor target is left untouched.
        if (!leftRecord && !rightRecord && !topRecord && !bottomRecord)
            return;
        // The anchor target is set first, so the Set calls that follow apply their offsets against
        // the UI root.
        widget.SetAnchor(TeldatiaModuleManager.guiModule.UI_ROOT);
        if (leftRecord)
             widget.leftAnchor.Set(leftRelative, leftAbsolute);
        if (rightRecord)
            widget.rightAnchor.Set(rightRelative, rightAbsolute);
        if (topRecord)
            widget.topAnchor.Set(topRelative, topAbsolute);
        if (bottomRecord)
            widget.bottomAnchor.Set(bottomRelative, bottomAbsolute);
    }
}
