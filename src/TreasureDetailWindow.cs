/*
 * Singleton popup describing a TreasureData. The static OpenByResources reuses the live instance
 * or loads one via GetFrontView, then fills it and calls the optional callback. Filling sets the
 * icon, name and first buff description, starts an asynchronous load of the holder portrait, and
 * shows the job icon only for treasures with an exclusive partner. Awake sets inst and OnDestroy
 * clears it.
 */
using Packet;
using System;
using UnityEngine;

public class TreasureDetailWindow : FrontView
{
    private static TreasureDetailWindow inst;
    [SerializeField]
    private UISprite jobIcon;
    [SerializeField]
    private UILabel treasureName;
    [SerializeField]
    private UITexture treasureIcon;
    [SerializeField]
    private UITexture heroIcon;
    [SerializeField]
    private UILabel contentText;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Unlike the item windows, the callback is the last optional parameter here.
    /// </summary>
    public static void OpenByResources(TreasureData _treasureData, Transform parent = null, Vector3? localPosition = null, Action<TreasureDetailWindow> resFunc = null)
    {
        if(_treasureData == null)
        {
            return;
        }

        if(inst == null)
        {
            GetFrontView<TreasureDetailWindow>(treasureDetailWin =>
            {
                treasureDetailWin.OpenByScene(_treasureData, parent, localPosition);
                if(resFunc != null)
                {
                    resFunc(treasureDetailWin);
                }
            }
            );
        }
        else
        {
            inst.OpenByScene(_treasureData, parent, localPosition);
            if(resFunc != null)
            {
                resFunc(inst);
            }
        }
    }

    private void OpenByScene(TreasureData _treasureData, Transform parent = null, Vector3? localPosition = null)
    {
        // Init disables both icons; SetTreasure re-enables the treasure icon, and SetJobIcon
        // re-enables the job icon only when there is an exclusive partner, so otherwise it stays
        // hidden.
        Init();
        SetTreasure(_treasureData);
        SetJobIcon(_treasureData);

        Open(parent, localPosition);
    }

    private void Init()
    {
        treasureIcon.mainTexture = null;
        treasureIcon.enabled = jobIcon.enabled = false;
        treasureName.text = string.Empty;
    }

    private void SetTreasure(TreasureData _treasureData)
    {
        GUIModule.SetTexture(treasureIcon, _treasureData.spriteName);
        treasureIcon.enabled = true;

        treasureName.text = _treasureData.name;
        TreasureBuffGroupData tre_buff_info = _treasureData.exclusiveBuffGroup[0];
        // A null first buff group leaves the description empty.
        contentText.text = (tre_buff_info != null) ? tre_buff_info.description + tre_buff_info.buffId.description : string.Empty;

        // Default portrait name, used when the treasure has no exclusive partner.
        string holderIcon = "ImgHeroIcon_000";
        PartnerData holder = _treasureData.exclusivePartner;
        if(holder != null)
        {
            holderIcon = holder.icon;
        }
        // The portrait is assigned only when the load callback runs, after the window has already
        // opened.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(holderIcon, (Texture2D tex_) =>
        {
            heroIcon.mainTexture = tex_;
        }));
    }

    private void SetJobIcon(TreasureData _treasureData)
    {
        if(_treasureData.exclusivePartner != null)
        {
            // The job icon sprite comes from the exclusive partner's job type.
            jobIcon.spriteName = _treasureData.exclusivePartner.jobType.icon;
            jobIcon.enabled = true;
        }

    }

    public static void Close()
    {
        // Does nothing when no window exists.
        if(inst == null)
        {
            return;
        }

        inst.OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
}
