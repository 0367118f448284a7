/*
 * Hands out the battle scene's services through static getters, each of which prefers the instance
 * held by TeldatiaModuleManager and falls back to a local one. GetApp finds the scene's
 * BaseAppBattle and caches it. GetModel and GetControl then look up the BattleModel and
 * BattleController components on that same GameObject, once each. The local AssetModule and
 * DataModule are added as components to that GameObject, so GetApp must find an object first.
 * SendPackOnece registers a response handler on the network module and then sends the request.
 */
namespace Assets.Scripts.Battle
{
	using UnityEngine;
    using System;

	/// <summary>
	/// Static access point for the battle scene. It returns shared services from
	/// TeldatiaModuleManager when present, otherwise builds local ones so the scene can run on its
	/// own.
	/// </summary>
	public class BaseAppBattle : MonoBehaviour {
		
		/// <summary>
		/// Once found, this is kept and never looked up again, even if TeldatiaModuleManager later
		/// gets a network module.
		/// </summary>
		private static INetworkModule network;
		private static IBattleService battleService;
        private static PartnerService partnerService;
		private static AssetModule assetModule;
        private static DataModule dataModule;
		/// <summary>
		/// Cached scene instance, cleared in OnDestroy so the next GetApp searches the scene again.
		/// </summary>
		private static BaseAppBattle baseApp; 
		/// <summary>
		/// Filled on first use by GetModel and GetControl.
		/// </summary>
		private BaseComponet  model;
		private BaseComponet  control;
		
		public void OnDestroy()
		{
			// Drops the static reference so a later scene does not reuse this destroyed component.
			baseApp = null;
		}
		
		public static BaseAppBattle GetApp()
		{
			if (baseApp != null)
				return baseApp;

			// If no BaseAppBattle is active this caches null, and the next call searches again.
			baseApp = FindObjectOfType<BaseAppBattle> ();
			return baseApp;
		}

		public static void AddNotifyControl(BaseComponet com)
		{
			// Needs a BattleController on the app's GameObject, because the notification is routed
			// to its OnNotification.
			com.addNotify(GetControl().OnNotification);
		}

		public static BaseComponet GetModel(){
			BaseAppBattle baseApp = GetApp();
			if ( baseApp.model == null )
			{
				// GetComponent returns null if the component is absent, in which case the next
				// call tries again.
				baseApp.model = baseApp.GetComponent< Model.BattleModel > ();
			}
			return baseApp.model;
		}

		public static BaseComponet GetControl(){
			BaseAppBattle baseApp = GetApp();
			if ( baseApp.control == null )
			{
				baseApp.control = baseApp.GetComponent< Controller.BattleController > ();
			}
			return baseApp.control;
		}

		public static IBattleService GetBattleService()
		{
			// Without the shared data module, a new BattleService with a fresh DataModule is built
			// on every call and the static field is overwritten.
			if (TeldatiaModuleManager.dataModule!=null){ return TeldatiaModuleManager.dataModule.battleService;}
			
			DataModule docDataModule = new DataModule();
			battleService = new BattleService(){ dataModule = new DataModule()};
			return battleService;
		}

        public static PartnerService GetPartnerService()
        {
            // Uses the shared service only if it exists and is a PartnerService; the 'as' cast
            // yields null for any other type.
            if (TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.partnerService != null) { return TeldatiaModuleManager.dataModule.partnerService as PartnerService; }

            DataModule docDataModule = new DataModule();
            partnerService = new PartnerService() { dataModule = new DataModule() };
            // The local service is initialized before it is returned, so callers get it ready to
            // use.
            partnerService.Initialize();
            return partnerService;
        }

		public static AssetModule GetAssetModule()
		{
			if (TeldatiaModuleManager.assetModule != null) { return TeldatiaModuleManager.assetModule as AssetModule; }

			// Initialize runs as a coroutine on the app, so the returned module may still be
			// loading when this method returns.
			assetModule = GetApp().gameObject.AddComponent<AssetModule>();
			GetApp().StartCoroutine(assetModule.Initialize());
			return assetModule;
		}

        public static DataModule GetDataModule()
        {
            if (TeldatiaModuleManager.dataModule != null) { return TeldatiaModuleManager.dataModule; }

            // Each call without a shared module adds another DataModule component to the app's
            // GameObject.
            dataModule = GetApp().gameObject.AddComponent<DataModule>();
            dataModule.Initialize2(false);
            return dataModule;
        }

        public static INetworkModule GetNetwork()
        {
            if (network == null)
            {
                // A TestNetworkModule in the scene takes priority over the shared network module;
                // if neither exists the result stays null and is searched for again next time.
                network = FindObjectOfType<TestNetworkModule>();
                if (network == null && TeldatiaModuleManager.networkModule != null)
                {
                    network = TeldatiaModuleManager.networkModule;
                }
            }
            return network;
        }

        public static void  SendPackOnece<T1>(object sendPack, Action<T1> responseAction)
        {
            var networkmodule=GetNetwork();
            // The handler is registered before the packet is sent, so a reply cannot arrive before
            // there is a handler for it; ErrorCodeHandler sees each response before the caller's
            // action does.
            networkmodule.AddPacketHandler<T1>(
                        (T1 x) => {
                            ErrorCodeHandler(x);
                            responseAction(x);
                        }, 1);
            networkmodule.SendPacket(sendPack, true);

        }

        public static void ErrorCodeHandler(object res) {
            var type=res.GetType();
        }

	}
}
