/*
 * Attaches a public integer to a GameObject, settable from the Inspector or code.
 */
using UnityEngine;

public class LabelButtonNumber : MonoBehaviour {
    public int Number;
}
