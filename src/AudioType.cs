/*
 * Defines AudioType with two members, BGM (0) and SE (1).
 */
using UnityEngine;

public enum AudioType { BGM, SE } 
