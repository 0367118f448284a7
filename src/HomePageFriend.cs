/*
 * Stores a friend packet and spawns a "loveEffect" object under this transform through the GUI
 * module, with no completion callback.
 */
using UnityEngine;

public class HomePageFriend : MonoBehaviour
{
    public Packet.Friend friendPacket;

    public void SetFriend(Packet.Friend packet)
    {
        this.friendPacket = packet;
        CreateFriendEffect(transform);
    }

    private void CreateFriendEffect(Transform transform)
    {
        StartCoroutine(
                        TeldatiaModuleManager.guiModule.CreateGameObject(
                        "loveEffect",
                        transform,
                        null
                        ));
    }

}
