/*
 * Lists two event kinds: PlayerLevelUp (0) and ReceiveServerMessagePacket (1).
 */
using UnityEngine;

public enum TeldatiaEventType 
{
    PlayerLevelUp,
    ReceiveServerMessagePacket,
}
