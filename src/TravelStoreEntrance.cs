using UnityEngine;

/// <summary>
/// The travel merchant on the homepage: shown only while his store is open, and a tap opens it.
/// The first time he shows, his greeting sound plays.
/// </summary>
public class TravelStoreEntrance : MonoBehaviour
{
    [Tooltip("商人模型或圖")]
    [SerializeField] private GameObject merchant;

    /// <summary>
    /// The merchant's place in the 3D home scene; HomeSceneRoot hands it over once the scene is loaded,
    /// and it is shown and hidden along with the entrance.
    /// </summary>
    [HideInInspector] public GameObject ModelPosition;

    private bool wasOpen;

    void Update()
    {
        CheckOpen();
    }

    /// <summary>
    /// Shows the merchant (button and scene model) while his store is open and hides him otherwise.
    /// </summary>
    public void CheckOpen()
    {
        bool isOpen = TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
        if (merchant != null && merchant.activeSelf != isOpen)
        {
            merchant.SetActive(isOpen);
        }
        if (ModelPosition != null && ModelPosition.activeSelf != isOpen)
        {
            ModelPosition.SetActive(isOpen);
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
