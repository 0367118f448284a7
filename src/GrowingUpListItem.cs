/*
 * Displays one growth package row. SetUI fills the title, the player's current level and the
 * reward icon, name and amount from a table row, then calls SetButton. GrowingUpFrontView also
 * calls SetButton on its own to refresh a row. SetButton shows exactly one of four button objects,
 * chosen from the package entry and the player level. A long press on the icon shows the reward
 * tooltip.
 */
using UnityEngine;

public class GrowingUpListItem : MonoBehaviour
{
    [Tooltip("標題")]
    [SerializeField]
    private UILabel titleText;

    [Tooltip("當前進度")]
    [SerializeField]
    private UILabel nowProgress;

    [Tooltip("獎勵圖示")]
    [SerializeField]
    private UITexture mainTexture;

    [Tooltip("獎勵名稱")]
    [SerializeField]
    private UILabel itemName;

    [SerializeField]
    [Tooltip("獎勵數量")]
    private UILabel itemAmount;

    [Tooltip("未開放按鈕")]
    [SerializeField]
    private GameObject notOpenButton;

    [Tooltip("開放/不可領")]
    [SerializeField]
    private GameObject notReceiveButton;

    [Tooltip("開放/可領")]
    [SerializeField]
    private GameObject receiveButton;

    [SerializeField]
    [Tooltip("已領取按紐")]
    private GameObject haveReceivedButton;

    /// <summary>
    /// Row level set by SetUI and compared with the player level in SetButton; -1 means unset.
    /// </summary>
    [HideInInspector]
    public int index = -1;

    private ItemData item = new ItemData();

    public void SetUI(SelectiveKitGrowingUpData growingUpTable, Packet.ValuePackage growingUpData)
    {
        index = growingUpTable.level;
        // Kept for the long-press tooltip.
        item = growingUpTable.itemId;

        titleText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("GROWING_UP_PACKAGE_TITLE_LEVEL"), growingUpTable.level);
        nowProgress.text = TeldatiaModuleManager.dataModule.playerService.Level.ToString();
        // The texture arrives asynchronously and is applied in the callback; the coroutine runs on
        // this row.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(growingUpTable.itemId.spriteName, (tex) => mainTexture.mainTexture = tex));
        itemName.text = growingUpTable.itemId.name;
        itemAmount.text = string.Format("X{0}", growingUpTable.amount);

        SetButton(growingUpData);

        LongPressListener longPressListener = mainTexture.GetComponent<LongPressListener>();

        // The hook is set only if the icon carries the listener.
        if (longPressListener != null)
        {
            longPressListener.onLongPress = OnLongPress;
        }
    }

    public void SetButton(Packet.ValuePackage growingUpData)
    {
        //0:未購買 1: 已啟用 2:已購買
        if (growingUpData.id == 0)
        {
            //第一個假資料的finishTime如果為0顯示未開放，為1就顯示已領取
            if (growingUpData.finishTime == 0 && TeldatiaModuleManager.dataModule.packageSystemService.GetGrowUpPackaeg().Count == 1)
            {
                // Not open: a placeholder entry with finishTime 0 while the service list holds
                // only that entry.
                notOpenButton.SetActive(true);
                notReceiveButton.SetActive(false);
                receiveButton.SetActive(false);
                haveReceivedButton.SetActive(false);
            }
            else
            {
                // Any other id-0 case counts as received.
                notOpenButton.SetActive(false);
                notReceiveButton.SetActive(false);
                receiveButton.SetActive(false);
                haveReceivedButton.SetActive(true);
            }
        }
        else if (TeldatiaModuleManager.dataModule.playerService.Level >= index)
        {
            // A real entry and a player level at or above the row level make the row claimable,
            // e.g. level 30 on a level-25 row.
            notOpenButton.SetActive(false);
            notReceiveButton.SetActive(false);
            receiveButton.SetActive(true);
            haveReceivedButton.SetActive(false);
        }
        else
        {
            notOpenButton.SetActive(false);
            // A real entry but a level below the row: shown as open but not yet claimable.
            notReceiveButton.SetActive(true);
            receiveButton.SetActive(false);
            haveReceivedButton.SetActive(false);
        }
    }

    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        if (item == null)
        {
            return;
        }

        // Only the press, not the release, opens the tooltip.
        if (isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, item);
        }
    }
}
