/*
 * One row of the star-gather reward list. SetData clears every slot and fills up to five item
 * slots from the table entry. It then shows the star threshold and one of three states: the
 * receive button when the reward is unclaimed and reached, the undone button when unclaimed and
 * not reached, or the received seal for any other state. thisIndex records the table entry's
 * starCount and is -1 before any SetData.
 */
using Packet;
using UnityEngine;

public class StarGatherListItem : MonoBehaviour
{
    [SerializeField]
    [Tooltip("道具圖示")]
    private UITexture[] mainText;
    
    [Tooltip("碎片圖示")]
    [SerializeField]
    private UISprite[] sliceIcon;

    [SerializeField]
    [Tooltip("數量")]
    private UILabel[] amount;
    
    [Tooltip("長壓監聽")]
    [SerializeField]
    private VIPLongPressListener[] longPressListener;

    [SerializeField]
    [Tooltip("星星數量")]
    private UILabel StarAmount;

    [Tooltip("領取按鈕")]
    [SerializeField]
    private GameObject receiveButton;
    
    [Tooltip("未達成按鈕")]
    [SerializeField]
    private GameObject undoneButton;
    
    [Tooltip("已領取印章")]
    [SerializeField]
    private GameObject haveReceivedSeal;
    
    [HideInInspector]
    public int thisIndex = -1;

    public void SetData(Packet.StarGather statusData , StarGatherData tableData)
    {
        // Rows are reused across calls, so every slot and state object is reset first. Slots with
        // a null item stay empty.
        CleanUI();
        thisIndex = tableData.starCount;
        
        // The slot index ties together the four parallel arrays, so each array needs at least five
        // elements for items to be set in all slots.
        SetIconText(0 , tableData.item1 , tableData.amount1);
        SetIconText(1 , tableData.item2 , tableData.amount2);
        SetIconText(2 , tableData.item3 , tableData.amount3);
        SetIconText(3 , tableData.item4 , tableData.amount4);
        SetIconText(4 , tableData.item5 , tableData.amount5);

        // The label comes from the status record's startCount, while thisIndex above comes from
        // the table's starCount.
        StarAmount.text = statusData.startCount.ToString();

        // State 0 means unclaimed. Any other state shows the seal only.
        if (statusData.state == 0)
        {
            var nowCountryID = TeldatiaModuleManager.dataModule.missionService.LastCountryID;
            var nowCleaCount = TeldatiaModuleManager.dataModule.missionService.GetStartGatherCount(nowCountryID);
            // 8 stars against a startCount of 10 shows the undone button; 10 or more shows the
            // receive button.
            var nowCanGetFlag = nowCleaCount >= statusData.startCount;
            
            receiveButton.SetActive(nowCanGetFlag);
            undoneButton.SetActive(!nowCanGetFlag);
        }
        else
        {
            haveReceivedSeal.SetActive(true);
        }
    }

    private void CleanUI()
    {
        for (var iniI = 0; iniI < mainText.Length; iniI++)
        {
            mainText[iniI].mainTexture = null;
        }   
        for (var iniI = 0; iniI < sliceIcon.Length; iniI++)
        {
            sliceIcon[iniI].gameObject.SetActive(false);
        }   
        for (var iniI = 0; iniI < amount.Length; iniI++)
        {
            amount[iniI].text = string.Empty;
        }   
        for (var iniI = 0; iniI < longPressListener.Length; iniI++)
        {
            longPressListener[iniI].ClearItemData();
        }   

        receiveButton.SetActive(false);
        undoneButton.SetActive(false);
        haveReceivedSeal.SetActive(false);
    }
    
    private void SetIconText(int index , ItemData item , int count)
    {
        if (item == null)
        {
            return;
        }
        
        // The texture loads asynchronously and is assigned whenever the callback arrives, after
        // SetData has returned.
        StartCoroutine(
            TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                item.spriteName,
                (tex) =>
                {
                    mainText[index].mainTexture = tex;
                }
            )
        );
        
        TeldatiaNGUITools.SetSliceIcon(sliceIcon[index] , item);
        amount[index].text = count.ToString();
        longPressListener[index].SetItemData(item);
    }
}
