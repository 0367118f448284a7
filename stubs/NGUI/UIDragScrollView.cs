// Stands in for NGUI's UIDragScrollView: lets dragging an item scroll the scroll view it is under. No dragging
// happens here.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour { }
