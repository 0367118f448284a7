using UnityEngine;

/// <summary>
/// The travel merchant on the homepage: shown only while his store is open, and a tap opens it.
/// The first time he shows, his greeting sound plays.
/// </summary>
public class TravelStoreEntrance : MonoBehaviour
{
    [Tooltip("商人模型或圖")]
    [SerializeField] private GameObject merchant;

    private bool wasOpen;

    void Update()
    {
        bool isOpen = TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
        if (merchant != null && merchant.activeSelf != isOpen)
        {
            merchant.SetActive(isOpen);
        }
        if (isOpen && !wasOpen)
        {
            TeldatiaModuleManager.audioMoule.PlaySE(Constants.TravelStoreConstants.TRAVEL_STORE_TIP_AUDIO);
        }
        wasOpen = isOpen;
    }

    void OnClick()
    {
        if (!TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen())
        {
            return;
        }
        TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.Travel);
    }
}
