/*
 * Acts as a scene-wide service locator for the league battle screen. Static accessors find the one
 * BaseApp in the scene and cache it, fetch its model and control components when first asked, and
 * hand out network, partner and asset services. Those services come from the global module manager
 * when it has them, and otherwise from a test module or a locally created instance. SendPackOnece
 * wraps a one-shot request and response, and routes every response through ErrorCodeHandler before
 * the caller's callback sees it. BaseComponet gives the model, the control and the views a shared
 * observer channel: handlers added through addNotify, such as the control's OnNotification via
 * AddNotifyControl, receive the sender and args passed to notify.
 */
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Controller;
using HedgehogTeam.EasyTouch;
using Packet;
using System;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle
{
    public class BaseApp : MonoBehaviour
    {
        private static INetworkModule network;
        private static IPartnerService partnerService;
        private static AssetModule assetModule;
        /// <summary>
        /// Cached scene instance. OnDestroy clears it so GetApp searches the scene again instead of
        /// returning a destroyed object.
        /// </summary>
        private static BaseApp baseApp;
        /// <summary>
        /// Filled on first use by GetModel and GetControl from components on this same GameObject.
        /// </summary>
        private BaseComponet model;
        private BaseComponet control;

        public static bool IsTest()
        {
            // Any TestLogin component in the scene marks a test run. The scene is scanned on every
            // call because the result is not cached.
            TestLogin testLogin = (TestLogin)FindObjectOfType(typeof(TestLogin));
            return testLogin!=null;
        }        

        public void OnDestroy()
        {
            baseApp = null;
        }

        public static BaseApp GetApp()
        {
            if (baseApp != null)
                return baseApp;
            // On a miss this searches the loaded scene. GetModel and GetControl dereference the
            // result without a check, so they require a BaseApp to exist.
            baseApp = FindObjectOfType<BaseApp>();
            return baseApp;
        }
        public static void AddNotifyControl(BaseComponet com)
        {
            // After this, every notify call on com reaches the control's OnNotification.
            com.addNotify(new EventHandler(BaseApp.GetControl().OnNotification));
        }

        public static BaseComponet GetModel()
        {
            BaseApp baseApp = GetApp();
            if (baseApp.model == null)
                baseApp.model = baseApp.GetComponent<LeagueBattleModel>();
            return baseApp.model;
        }

        public static BaseComponet GetControl()
        {
            BaseApp baseApp = GetApp();
            if (baseApp.control == null)
                baseApp.control = baseApp.GetComponent<LeagueBattleControl>();
            return baseApp.control;
        }

        public static Controller.FSM.StateID GetCurrentStateID()
        {
            // The cast requires the control component to be a LeagueBattleControl. The current
            // state ID is read from its fsm.
            var con = (LeagueBattleControl)GetControl();
            return con.fsm.CurrentStateID;
        }
        
        public static IPartnerService GetPartnerService()
        {
            // The global data module's partner service wins when present.
            if (TeldatiaModuleManager.dataModule != null)
                return TeldatiaModuleManager.dataModule.partnerService;
            DataModule dataModule = new DataModule();
            // On the fallback path each call builds and caches a new PartnerService with its own
            // DataModule, so the instance returned can differ between calls.
            partnerService = new PartnerService() { dataModule = new DataModule() };
            return partnerService;
        }

        public static IAssetModule GetAssetModule()
        {
            if (TeldatiaModuleManager.assetModule != null)
                return TeldatiaModuleManager.assetModule;
            // While the global asset module is missing, every call creates and returns a new
            // AssetModule.
            assetModule = new AssetModule();
            return assetModule;
        }

        public static INetworkModule GetNetwork()
        {
            if (network == null)
            {
                // A TestNetworkModule in the scene takes priority over the global network module.
                // The result is cached once it is non-null. If neither exists it stays null and
                // the lookup is retried on the next call.
                network = FindObjectOfType<TestNetworkModule>();
                if (network == null && TeldatiaModuleManager.networkModule != null)
                    network = TeldatiaModuleManager.networkModule;
            }
            return network;
        }

        /// <summary>
        /// The handler for T1 is registered before SendPacket runs. When showLoading is true, a
        /// no-mask loading animation covers the wait and is closed inside the handler before
        /// responseAction runs.
        /// </summary>
        public static void SendPackOnece<T1>(object sendPack, Action<T1> responseAction, bool showLoading = false)
        {
            if (showLoading)
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
            GetNetwork().AddPacketHandler<T1>(x => {
                // Error feedback opens first, and failed responses still reach responseAction.
                // Callers must therefore check errorCode themselves.
                ErrorCodeHandler(x);
                if (showLoading)
                    LoadingAnimation.Close();
                responseAction(x);
            }, 1);
            GetNetwork().SendPacket(sendPack, true);
        }

        public static void ErrorCodeHandler(object res)
        {
            // Dispatch uses the exact runtime type. Packet types not listed here, including
            // subclasses, get no error display.
            Type type = res.GetType();
            if (type == typeof(LeagueBattleJoinBattlePacketRes))
            {
                LeagueBattleJoinBattlePacketRes jr = (LeagueBattleJoinBattlePacketRes)res;
                if (jr.errorCode != 0)
                {
                    // These two join codes open a confirm window at depth 500 with the text from
                    // GameTextManager. Any other nonzero code shows a floating message with the
                    // code appended.
                    if (jr.errorCode == -420102 || jr.errorCode == -420103)
                        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, "戰場訊息", GameTextManager.GetErrorCodeMessage(jr.errorCode), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
                    else
                        FloatingMessage.OpenByResources("錯誤代碼" + jr.errorCode);
                }
            }
            else if (type == typeof(LeagueBattleSetGridAtkPacketRes))
            {
                LeagueBattleSetGridAtkPacketRes ar = (LeagueBattleSetGridAtkPacketRes)res;
                if (ar.errorCode != 0)
                {
                    // Grid-attack failures split several ways. Four codes open a confirm window,
                    // -421108 and -421104 show their own floating texts, and three codes show
                    // their error-code text. Any other code shows the generic code message, except
                    // -420109, which shows nothing here; the state callbacks react to it by
                    // re-fetching the init packet.
                    if (ar.errorCode == -420106 || ar.errorCode == -420107 || ar.errorCode == -420110 || ar.errorCode == -421101)
                    {
                        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, "戰場訊息", GameTextManager.GetErrorCodeMessage(ar.errorCode), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
                    }
                    else if (ar.errorCode == -421108)
                    {
                        FloatingMessage.OpenByResources(GameTextManager.GetFighting());
                    }
                    else if (ar.errorCode == -421104)
                    {
                        FloatingMessage.OpenByResources(GameTextManager.GetGridDisconnect());
                    }
                    else if (ar.errorCode == -421103)
                    {
                        FloatingMessage.OpenByResources(GameTextManager.GetErrorCodeMessage(ar.errorCode));
                    }
                    else if (ar.errorCode == -421112)
                    {
                        FloatingMessage.OpenByResources(GameTextManager.GetErrorCodeMessage(ar.errorCode));
                    }
                    else if (ar.errorCode == -421113)
                    {
                        FloatingMessage.OpenByResources(GameTextManager.GetErrorCodeMessage(ar.errorCode));
                    }
                    else if (ar.errorCode != -420109)
                        FloatingMessage.OpenByResources("錯誤代碼" + ar.errorCode);
                }
            }
            else if (type == typeof(BuyWpPacketRes))
            {
                BuyWpPacketRes br = (BuyWpPacketRes)res;
                // Only this one buy code is displayed. Other BuyWp failures show nothing.
                if (br.errorCode == -300602)
                    FloatingMessage.OpenByResources(GameTextManager.GetErrorCodeMessage(br.errorCode));
            }
        }

        public static void ShowWantBuy(LeagueBattleModel lbm)
        {
        }
    }

    /// <summary>
    /// Observer base for league battle components. Listeners subscribe through addNotify and
    /// receive this component and the args whenever notify is called.
    /// </summary>
    public class BaseComponet : MonoBehaviour
    {
        private Assets.Scripts.LeagueBattle.Event.Observable observable;
        public BaseComponet()
        {
            observable = new Assets.Scripts.LeagueBattle.Event.Observable();
        }
        public void notify(EventArgs args)
        {
            observable.notify(this, args);
        }

        public void addNotify(EventHandler handler)
        {
            // addNotify recreates a null observable before subscribing, and removeNotify ignores a
            // null one.
            if (observable == null)
                observable = new Assets.Scripts.LeagueBattle.Event.Observable();
            observable.handler += handler;
        }

        public void removeNotify(EventHandler handler)
        {
            if (observable == null)
                return;
            observable.handler -= handler;
        }

        /// <summary>
        /// Receivers such as the control override this. The base version does nothing.
        /// </summary>
        public virtual void OnNotification(object sender, EventArgs e)
        {

        }

        public virtual void Show(bool show)
        {
            // Toggles the whole GameObject, so a hidden component also stops getting Unity
            // updates.
            gameObject.SetActive(show);
        }
        
    }
}
