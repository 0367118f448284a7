/*
 * A countdown bound to one store: once its target time passes, TimeUp recomputes the store hint on
 * the homepage, and CheckSameStoreCounter matches stores by id so callers can avoid duplicate
 * counters.
 */
using System.Collections;
using System;

public class StoreRefreshCounter : BaseCounter {
    IStoreService storeService;
    Packet.Store store;

    public StoreRefreshCounter(Packet.Store _store, TimeSpan targetTime) : base(targetTime) {
        storeService = TeldatiaModuleManager.dataModule.storeService;
        store = _store;
    }

    public bool CheckSameStoreCounter(Packet.Store _store) {
        return store.id.Equals(_store.id);
    }

    public override IEnumerator TimeUp() {
        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.STORE, storeService.CheckStoreHint());
        yield break;
    }
}
