/*
 * Shows one friend row in the gift-receiving list; tapping its background asks
 * ReceiveFriendGiftController to claim the gift from that friend by id. SetFriendIDX looks the
 * friend up in friendService and fills the row. Start fills it again, so content drawn before
 * Start is simply redrawn.
 */
using System;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SingleFriendGiftUIControl : MonoBehaviour
{
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UILabel partnerLevelText;
    [SerializeField]
    private UISprite jobTypeIcon;
    [SerializeField]
    private UIGrid starGrid;
    [SerializeField]
    private List<UISprite> starIcons = new List<UISprite>();

    [SerializeField]
    private UIButton bgButton;
    [SerializeField]
    private UILabel friendNickNameText;
    [SerializeField]
    private UILabel friendPointAmountText;

    private Friend myFriendData;
    private ReceiveFriendGiftController receiveFriendGiftController;

    // Use this for initialization
    void Start()
    {
        UpdateContent();
    }

    /// <summary>
    /// If the friendService lookup yields null, UpdateContent leaves the row blank and wires no
    /// click.
    /// </summary>
    public void SetFriendIDX(int friendIdx_ ,ReceiveFriendGiftController receiveFriendGiftController_)
    {
        myFriendData = TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(friendIdx_);
        receiveFriendGiftController = receiveFriendGiftController_;
        UpdateContent();
    }

    /// <summary>
    /// Reads the stored friend's id, so SetFriendIDX must have found a friend first.
    /// </summary>
    public int FRIEND_IDX
    {
        get { return myFriendData.id; }
    }

    private void UpdateContent()
    {
        if (myFriendData != null)
        {
            friendNickNameText.text = myFriendData.name;
            PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(myFriendData.partnerId);
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                partnerData.icon,
                (tex_) =>
                {
                    partnerIcon.mainTexture = tex_;
                }));
            partnerLevelText.text = "Lv." + myFriendData.partnerLv.ToString();
            for (int i = 0; i < starIcons.Count; i++)
            {
                starIcons[i].gameObject.SetActive((i + 1 <= myFriendData.partnerStarRank));
            }
            starGrid.Reposition();
            GUIModule.SetSprite(jobTypeIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
            // The amount shown is the ADD_FRIEND_POINT_GIFT parameter, the same for every row.
            friendPointAmountText.text = ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_GIFT).ToString();
            // Set replaces the handler, so UpdateContent running twice does not register two
            // clicks.
            EventDelegate.Set(bgButton.onClick, OnCkickToDo);
        }
    }

    public void DestroyMe()
    {
        DestroyImmediate(gameObject);
    }

    private void OnCkickToDo()
    {
        receiveFriendGiftController.SendReceiveFriendGiftPacket(myFriendData.id);
    }

    public void PlayAddAPTween()
    {

    }

    public void PlayAddFPTween(Action onFinishToDo_)
    {
        
    }

    private void PlayTweenFinishToDo()
    {
        
    }
}
