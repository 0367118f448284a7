/*
 * Extends the store pane with a Live2D shopkeeper who reacts to store events. Most overrides run
 * the base behaviour first and then show an expression looked up from Live2dActData by a fixed id.
 * Clicking a sold-out item only plays a reaction and skips the purchase flow. Update counts a
 * timer that replays the in-store expression every twenty seconds, and tapping the character
 * replays it at once and restarts the count.
 */
using System.Collections;
using System.Collections.Generic;
using Packet;
using System.Linq;
using UnityEngine;

public class TravelStorePane : StorePaneBase
{
    public const string LeaveStoreSound = "vic_023_49";
    /// <summary>
    /// Seconds between idle shopkeeper lines, compared against the timer that Update accumulates.
    /// </summary>
    const float LIVE2D_TALK_PER_SECOND = 20;
    [SerializeField] StoryCharLive2D live2D;

    private float timer = 0f;

    private Live2dActData EnterStoreSetup
    {
        get
        {
            // Each read scans the source data again; FirstOrDefault gives null when no row has
            // this id.
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000001);
        }
    }
    private Live2dActData InStoreSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000002);
        }
    }
    private Live2dActData BuySoldOutGoodsSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000003);
        }
    }
    private Live2dActData MoneyNotEnoughSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000004);
        }
    }
    private Live2dActData BuyFinishSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000005);
        }
    }
    private Live2dActData RefreshCheckSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000006);
        }
    }
    private Live2dActData RefreshSuccessSetup
    {
        get
        {
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1000007);
        }
    }

    /// <summary>
    /// 進入Live2D店家時的初始化
    /// </summary>
    /// <param name="_store"></param>
    public override void SetStore(Store _store)
    {
        // Restarting the timer on entry makes the first idle line wait the full interval.
        timer = 0;

        live2D.ShowLive2D();
        live2D.OpenTouchMode(OnClick_Live2D);
        // The entry expression is shown before base.SetStore starts loading goods, so it plays
        // while data is fetched.
        live2D.ShowLive2DExpression(EnterStoreSetup);

        base.SetStore(_store);
    }

    protected override void OnClick_Buy(StoreGoods storeGoods, ItemData buyItem , int Amount)
    {
        // Sold-out goods never reach the balance or cost windows.
        if (storeGoods.IsSoldOut())
        {
            live2D.ShowLive2DExpression(BuySoldOutGoodsSetup);
            return;
        }
        base.OnClick_Buy(storeGoods, buyItem, Amount);
    }

    protected override IEnumerator Buy(StoreGoods storeGoods)
    {
        yield return StartCoroutine(base.Buy(storeGoods));

        // Rechecks the stored response after the base purchase finishes; the thank-you expression
        // plays only on success.
        if (TeldatiaModuleManager.dataModule.storeService.GetResponse())
        {
            live2D.ShowLive2DExpression(BuyFinishSetup);
        }
    }

    protected override void PopupCheckRefreshWindow()
    {
        base.PopupCheckRefreshWindow();
        live2D.ShowLive2DExpression(RefreshCheckSetup);
    }

    protected override void OpenNotEnoughMoney(long itemId)
    {
        base.OpenNotEnoughMoney(itemId);
        live2D.ShowLive2DExpression(MoneyNotEnoughSetup);
    }

    void OnClick_Live2D()
    {
        timer = 0;
        live2D.ShowLive2DExpression(InStoreSetup);
    }

    protected override void Update()
    {
        // Example: at a deltaTime of 0.016 seconds the timer reaches 20 after about 1250 frames,
        // then OnClick_Live2D resets it to zero and plays the idle line.
        if (timer < LIVE2D_TALK_PER_SECOND)
        {
            timer += UnityEngine.Time.deltaTime;
        }
        else
        {
            OnClick_Live2D();
        }

        // The base Update still runs, so time stores keep checking their closing time.
        base.Update();
    }

    protected override IEnumerator SendRefreshPacket()
    {
        yield return StartCoroutine(base.SendRefreshPacket());

        // Success is judged by the service response after the base method has rebuilt the UI.
        if (TeldatiaModuleManager.dataModule.storeService.GetResponse())
        {
            live2D.ShowLive2DExpression(RefreshSuccessSetup);
        }
    }
}
