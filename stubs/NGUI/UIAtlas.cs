// Stands in for NGUI's UIAtlas: a texture holding named sprites. No pixels are kept, so it holds nothing here.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
