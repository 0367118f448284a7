/*
 * Starts the store music, takes the store list from the store service and, in a coroutine, fills a
 * grid with one StoreObject per store. The grid stays hidden until it is filled and laid out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreMenu : MonoBehaviour
{
    #region Variables

    private List<Packet.Store> storeList = null;

    [SerializeField]
    private UIGrid storeGrid = null;

    private GameObject storePrefab = null;
    private List<StoreObject> storeObjectList = null;

    #endregion

    #region Init

    public void SetStoreMenu()
    {
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_comm_traveler");
        SetStoreGoodsList();
        StartCoroutine(SetStoreList());
    }

    #endregion

    private void SetStoreGoodsList()
    {
        storeList = TeldatiaModuleManager.dataModule.storeService.StoreList;
    }

    private IEnumerator SetStoreList()
    {
        // Objects are kept across calls and reused; only the shortfall is instantiated.
        if (storeObjectList == null)
        {
            storeObjectList = new List<StoreObject>();
        }

        storeGrid.gameObject.SetActive(false);

        // With no stores the coroutine stops here, so the grid stays hidden.
        if (storeList == null || storeList.Count <= 0)
        {
            yield break;
        }

        // E.g. 5 stores and 3 existing objects create 2; 2 stores and 3 objects create none, and
        // the loop below hides the third.
        var addCount = storeList.Count - storeObjectList.Count;
        if (addCount > 0)
        {
            if (storePrefab == null)
            {
                // The prefab is loaded once and cached for later calls.
                yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(StoreObject).Name, (prefab) =>
                {
                    storePrefab = prefab;
                }));
            }
            while (addCount > 0)
            {
                var storeItem = CreateUtils.CreateByPrefab<StoreObject>(storePrefab, storeGrid.transform);
                storeObjectList.Add(storeItem);
                addCount--;
                // Creating one object per frame spreads the instantiation over several frames.
                yield return null;
            }
        }

        for (int i = 0; i < storeObjectList.Count; i++)
        {
            if (i >= storeList.Count)
            {
                storeObjectList[i].gameObject.SetActive(false);
                continue;
            }
            storeObjectList[i].SetStore(storeList[i]);
            yield return null;
        }
        storeGrid.gameObject.SetActive(true);
        storeGrid.Reposition();
    }
}
