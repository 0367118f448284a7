/*
 * Confirmation window that shows how many undress tickets are held against a given cost and runs a
 * supplied callback when the player confirms. OpenByResource reuses the cached instance or gets
 * one from GetFrontView; OpenByScene stores the callback, opens, and fills the icon and count.
 */
using System;

using UnityEngine;

/// <summary>
/// 判斷是否要維持原先的裝備
/// </summary>
public class KeepEquipWindow : FrontView
{
    private static KeepEquipWindow inst;
    [SerializeField] private UIButton closeButton;
    [SerializeField] private UITexture undressItemIcon;
    [SerializeField] private UILabel undressItemCount;
    [SerializeField] private UIButton confirmKeepButton;

    private Action confirmFunc;

    /// <summary>
    /// 透過resources資源開啟
    /// </summary>
    public static void OpenByResource(int keepCost_, Action confirmFunc_)
    {
        if (inst == null)
        {
            GetFrontView<KeepEquipWindow>(delegate (KeepEquipWindow win)
            {
                win.OpenByScene(keepCost_, confirmFunc_);
            });
        }
        else
        {
            inst.OpenByScene(keepCost_, confirmFunc_);
        }
    }
    /// <summary>
    /// 開啟
    /// </summary>
    private void OpenByScene(int keepCost_, Action confirmFunc_)
    {
        confirmFunc = confirmFunc_;

        Open();
        // The displayed count is taken from the bag entry for the undress ticket; a ticket not held
        // reads as the bag's placeholder, with amount 0.
        Packet.Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_UNDRESS));

        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(pack.detail.spriteName, delegate(Texture2D tex_)
        {
            undressItemIcon.mainTexture = tex_;
        }));
        // Shown as held over cost: 2 tickets held against a cost of 3 reads "2/3". No comparison
        // with the cost is made here.
        undressItemCount.text = pack.amount + "/" + keepCost_;

        EventDelegate.Add(confirmKeepButton.onClick, OnConfirmButtonClickedToDo);
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    private void OnConfirmButtonClickedToDo()
    {
        // The stored callback runs before the window closes, so it must have been supplied to
        // OpenByResource.
        confirmFunc();

        OnClose();
    }

    private void OnCloseButtonClickedToDo()
    {
        OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the instance makes the next OpenByResource fetch a new window.
        inst = null;
    }
}
