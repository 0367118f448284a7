/*
 * Hosts the store view and switches among the store menu, the general store pane and the travel
 * store pane through the static ChangePage, which does nothing unless inst holds a live instance.
 * The view parameter is a list holding an isJump flag and an optional store type. ChangePage
 * writes that parameter back on every switch, so a later return can reopen the same store. OnStart
 * always shows the menu first, then opens the stored store when one is given and unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class StoreSystem : View
{
    static private StoreSystem inst = null;
    public enum StorePage
    {
        StoreMenu,
        StorePane,
        TravelStorePane,
        /// <summary>
        /// GeneralShop and StoreShop share values with StorePane and TravelStorePane, so the switch
        /// in ChangePage handles them through those cases.
        /// </summary>
        GeneralShop = StorePane,
        StoreShop = TravelStorePane
    }

    StorePage storePage = StorePage.StoreMenu;
    bool isJump = false;

    [SerializeField] StoreMenu storeMenu;
    [SerializeField] StorePaneBase storePane;
    [SerializeField] StorePaneBase travelStorePane;

    override public IEnumerator Initialize(object param)
    {
        yield return StartCoroutine(base.Initialize(param));

        inst = this;
        if (param != null)
        {
            // The first list element must be a boxed bool; anything else throws
            // InvalidCastException.
            isJump = (bool)((List<object>)param)[0];
        }
        else
        {
            isJump = false;
        }

        // Store data is fetched here so GetStore in OnStart finds current stores.
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.storeService.UpdateStoreData());
    }

    override protected IEnumerator OnStart(object param)
    {
        // Showing the menu first means a missing or locked store still leaves a valid page on
        // screen.
        ChangePage(StorePage.StoreMenu);

        ViewManager.ChangeCurrentParameter(param);
        List<object> paramList = null;

        if (param != null)
        {
            paramList = (List<object>)param;
            isJump = (bool)paramList[0];
        }
        else
        {
            isJump = false;
        }

        // A jump or a return with a stored store type opens that store directly; a locked store only
        // shows its lock text and stays on the menu.
        if (paramList != null && paramList.Count >= 2 && ((List<object>)param)[1] != null)
        {
            var storeType = (Store.StoreType)(int)((List<object>)param)[1];
            var _store = TeldatiaModuleManager.dataModule.storeService.GetStore(storeType);
            var _storePage = StorePage.StorePane;

            if (storeType == Store.StoreType.Travel)
            {
                _storePage = StorePage.TravelStorePane;
            }

            // An unknown store type leaves the view on the menu.
            if (_store == null)
            {
                yield break;
            }

            if (_store.IsLock())
            {
                MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
                    null,
                    _store.GetLockText());
            }
            else
            {
                ChangePage(_storePage, _store);
            }
        }
    }

    override protected void OverrideOnDestroy()
    {
        // Clearing inst turns later static ChangePage calls into no-ops instead of touching a
        // destroyed view.
        inst = null;
    }

    override public void OnBack()
    {
        //if isJump 
        //   back at how I jump.
        if (isJump)
        {
            // Entered by jump, Back leaves the whole store view instead of going back to the menu.
            base.OnBack();
        }
        //if StorePage
        //  back at StoreMenu
        else if (storePage.Equals(StorePage.StorePane))
        {
            ChangePage(StorePage.StoreMenu);
        }
        //if TraveStorePage
        //  back at StoreMenu and live2d voice reply.
        else if (storePage.Equals(StorePage.TravelStorePane))
        {
            ChangePage(StorePage.StoreMenu);
            // Leaving the travel store also plays the shopkeeper's farewell sound.
            TeldatiaModuleManager.audioMoule.PlaySE(TravelStorePane.LeaveStoreSound);
        }
        //others
        //   back previous system
        else
        {
            base.OnBack();
        }
    }

    static public void ChangePage(StorePage _storePage, Store store = null)
    {
        if (inst == null) return;

        inst.storePage = _storePage;

        // Exactly one of the three page objects stays active, matching the requested page.
        inst.storeMenu.gameObject.SetActive(_storePage.Equals(StorePage.StoreMenu));
        inst.storePane.gameObject.SetActive(_storePage.Equals(StorePage.StorePane));
        inst.travelStorePane.gameObject.SetActive(_storePage.Equals(StorePage.TravelStorePane));

        switch (_storePage)
        {
            case StorePage.StoreMenu:
                inst.storeMenu.SetStoreMenu();
                // A null store type is recorded so a return to this view lands on the menu.
                ViewManager.ChangeCurrentParameter(new List<object> { inst.isJump, null });
                break;
            case StorePage.StorePane:
                inst.storePane.SetStore(store);
                // StorePane requires a non-null store here, since its type is read for the
                // parameter.
                ViewManager.ChangeCurrentParameter(new List<object> { inst.isJump, store.type });
                break;
            case StorePage.TravelStorePane:
                inst.travelStorePane.SetStore(store);
                // The travel page always records the Travel type, whatever store is passed.
                ViewManager.ChangeCurrentParameter(new List<object> { inst.isJump, Store.StoreType.Travel });
                break;
            default:
                // Reached only for values outside the enum, for example an integer cast to
                // StorePage.
                throw new System.NotSupportedException("未知的類型:" + _storePage);
        }
    }
}
