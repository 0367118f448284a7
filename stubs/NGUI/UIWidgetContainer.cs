// Stands in for NGUI's UIWidgetContainer: the base of the scripts that hold widgets (buttons, grids, bars...).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }
