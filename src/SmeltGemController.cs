/*
 * Shows the player's gem list filtered by category (attack, defence or support), with synthesis
 * started from a row. Opening sets up an icon atlas and a texture cache, finds or adds the
 * SmeltGemManager, and binds the three category buttons. It then runs a coroutine that builds the
 * atlas before building the list and the button states. CreateList grows or shrinks the grid
 * children to match the gem count and reuses the rows by index. ResetList refreshes those rows in
 * place after a synthesis. SetGemIcon takes an icon from the atlas or the cache, falls back to a
 * placeholder, or loads it on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System;

public class SmeltGemController : MonoBehaviour
{
    #region Variable
    [Tooltip("寶石列表物件")]
    public GemListItem gemListObject;

    [Tooltip("grid")]
    public UIGrid grid;

    [Tooltip("ScrollView")]
    public UIScrollView scrollView;

    [Tooltip("類別按鈕")]
    public UIButton[] gemTypeButtonList;

    [Tooltip("合成視窗")]
    public CompositeItemWindow compositeItemWindow;

    [HideInInspector]
    public SmeltGemManager manager;

    /// <summary>
    /// The current category filter. It is reset to AtkGem on every open.
    /// </summary>
    GemNumericalType nowType;
    List<ItemData> gemDataList;
    /// <summary>
    /// The atlas is replaced when the CreateAtlas callback delivers the built texture.
    /// </summary>
    DynamicBatchingTexture gemDynamicTexture;

    //單張載入的圖片
    Dictionary<string, Texture2D> PiecemealTexture;
    #endregion

    #region Public
    public void OpenSmeltGemController()
    {
        gameObject.SetActive(true);

        // Each open starts a new atlas and an empty cache, so textures from earlier opens are not
        // reused here.
        gemDynamicTexture = new DynamicBatchingTexture();
        PiecemealTexture = new Dictionary<string, Texture2D>();

        // A SmeltGemManager already on this object is reused, and one is added only if absent.
        manager = GetComponent<SmeltGemManager>();

        if (manager == null)
        {
            manager = gameObject.AddComponent<SmeltGemManager>();
        }
        nowType = GemNumericalType.AtkGem;

        //消耗寶石
        EventDelegate.Set(gemTypeButtonList[0].onClick, OnAtkTypeButtonClick);
        // Button indexes 0, 1 and 2 map to Atk, Def and Sup, the same order SetButtonUI uses.
        EventDelegate.Set(gemTypeButtonList[1].onClick, OnDefTypeButtonClick);
        EventDelegate.Set(gemTypeButtonList[2].onClick, OnSupTypeButtonClick);

        // allGemList is filled by GetGemInBagByGemType, which runs later in CreateList. So the
        // atlas holds only the gems listed by earlier calls plus the placeholder. Other icons take
        // the single-texture path in SetGemIcon.
        ViewManager.Inst.StartCoroutine(WaitCreateAtlas());
    }

    public void CloseSmeltGemController()
    {
        gameObject.SetActive(false);
    }

    IEnumerator WaitCreateAtlas()
    {
        // The list and the buttons are built only after the atlas coroutine has finished.
        yield return StartCoroutine(CreateAtlas(manager.allGemList));

        CreateList();
        SetButtonUI();
    }

    /// <summary>
    /// Refreshes rows in place after a synthesis. When the row count no longer equals the gem
    /// count, the list is rebuilt instead.
    /// </summary>
    public void ResetList()
    {
        gemDataList = manager.GetGemInBagByGemType(nowType);

        // A count mismatch would make GetChild(i) pair rows with the wrong gems, so the list is
        // rebuilt instead.
        if (gemDataList.Count != grid.gameObject.transform.childCount)
        {
            CreateList();
            return;
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        for (int i = 0; i < gemDataList.Count; i++)
        {
            // Rows are matched to gems by child index, which is why the counts must be equal.
            var _obj = grid.gameObject.transform.GetChild(i);

            _obj.gameObject.SetActive(true);

            // A row without a GemListItem gets one added before it is filled.
            var _listItem = _obj.GetComponent<GemListItem>();

            if (_listItem == null)
            {
                _listItem = _obj.gameObject.AddComponent<GemListItem>();
            }

            _listItem.Show(gemDataList[i]);
        }

        LoadingAnimation.Close();
    }
    #endregion

    // Private  -----------------------------------------------------------

    #region Private
    void CreateList()
    {
        // On the early returns below the loading animation is closed before returning.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        // All rows are hidden first. If the gem list is empty, the early return leaves every row
        // hidden and none destroyed.
        CleanAllGemListObject();

        if (grid == null || scrollView == null || gemListObject == null)
        {
            LoadingAnimation.Close();
            return;
        }

        gemDataList = manager.GetGemInBagByGemType(nowType);

        if (gemDataList.Count <= 0)
        {
            LoadingAnimation.Close();
            return;
        }

        int _gridObjCount = grid.gameObject.transform.childCount;

        if (_gridObjCount > gemDataList.Count)
        {
            // Children are removed from the end down to the gem count. With 7 children and 4 gems,
            // indexes 6, 5 and 4 are destroyed.
            for (int i = _gridObjCount; i > gemDataList.Count; i--)
            {
                Transform tf = grid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(tf.gameObject);
            }
        }
        else if (gemDataList.Count > _gridObjCount)
        {
            for (int i = _gridObjCount; i < gemDataList.Count; i++)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, gemListObject.gameObject);
                // Each clone's "(Clone)" suffix is replaced by its index, so "Row(Clone)" created
                // at i = 5 becomes "Row5".
                go.name = go.name.Replace("(Clone)", i.ToString());
                go.SetActive(true);
            }
        }

        // A mismatch is only logged. Filling continues, and GetChild can then fail if there are
        // fewer children than gems.
        if (gemDataList.Count != grid.gameObject.transform.childCount)
        {
            Debug.LogError("UpdateTypeItem Count Error....");
        }

        for (int i = 0; i < gemDataList.Count; i++)
        {
            var _obj = grid.gameObject.transform.GetChild(i);

            _obj.gameObject.SetActive(true);

            var _listItem = _obj.GetComponent<GemListItem>();

            if (_listItem == null)
            {
                _listItem = _obj.gameObject.AddComponent<GemListItem>();
            }

            _listItem.Show(gemDataList[i]);
        }

        // After the row count changes, the grid is laid out again and the scroll view is moved
        // back to its start.
        grid.Reposition();
        scrollView.ResetPosition();
        LoadingAnimation.Close();
    }

    /// <summary>
    /// Rows are only deactivated here. Destroying or adding rows is left to CreateList.
    /// </summary>
    void CleanAllGemListObject()
    {
        for (int i = 0; i < grid.gameObject.transform.childCount; i++)
        {
            grid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The button of the current category is disabled and the others are enabled. For example,
    /// DefGem disables index 1 and enables 0 and 2.
    /// </summary>
    void SetButtonUI()
    {
        gemTypeButtonList[0].isEnabled = nowType != GemNumericalType.AtkGem;
        gemTypeButtonList[1].isEnabled = nowType != GemNumericalType.DefGem;
        gemTypeButtonList[2].isEnabled = nowType != GemNumericalType.SupGem;
    }

    IEnumerator CreateAtlas(List<ItemData> gemData)
    {
        List<string> _gemIconNames = new List<string>();

        foreach (var _g in gemData)
        {
            if (_g.spriteName != "-1" || _g.spriteName != string.Empty)
            {
                _gemIconNames.Add(_g.spriteName);
            }
        }

        // This placeholder is the icon SetGemIcon uses for names "-1" or empty.
        _gemIconNames.Add("ImgIcon_000");

        while (_gemIconNames.Count != gemData.Count + 1)
        {
            yield return null;
        }

        // The built atlas reaches this class only through the callback, which overwrites
        // gemDynamicTexture.
        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(_gemIconNames.ToArray(), (tex) =>
            {
                gemDynamicTexture = tex;
            }));
    }

    /// <summary>
    /// The lookup order is the atlas, then the cache of single textures, then the placeholder for
    /// "-1" or empty names, and finally an asynchronous load. A loaded texture is assigned and
    /// cached only when the load completes, so the widget stays empty until then.
    /// </summary>
    public void SetGemIcon(string textureName, UITexture textueObj)
    {
        if (gemDynamicTexture.spriteTextureDictionary.ContainsKey(textureName))
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(gemDynamicTexture, textureName, textueObj);
        }
        else if (PiecemealTexture.ContainsKey(textureName))
        {
            textueObj.mainTexture = PiecemealTexture[textureName];
            // A standalone texture uses its full UV range, unlike an atlas sprite.
            textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
        }
        else if (textureName == "-1" || textureName == string.Empty)
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(gemDynamicTexture, "ImgIcon_000", textueObj);
        }
        else
        {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName, (tex) =>
                {
                    textueObj.mainTexture = tex;
                    textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
                    PiecemealTexture.Add(textureName, tex);
                }));
        }
    }

    void OnAtkTypeButtonClick()
    {
        // Clicking the current category does nothing. Otherwise the type changes, the buttons
        // update and the list is rebuilt.
        if (nowType == GemNumericalType.AtkGem)
        {
            return;
        }

        nowType = GemNumericalType.AtkGem;
        SetButtonUI();
        CreateList();
    }

    void OnDefTypeButtonClick()
    {
        if (nowType == GemNumericalType.DefGem)
        {
            return;
        }

        nowType = GemNumericalType.DefGem;
        SetButtonUI();
        CreateList();
    }

    void OnSupTypeButtonClick()
    {
        if (nowType == GemNumericalType.SupGem)
        {
            return;
        }

        nowType = GemNumericalType.SupGem;
        SetButtonUI();
        CreateList();
    }

    public void OnSmeltGemWindows(ItemData gemData)
    {
        // The material ids passed back are not used.
        Action<List<long>> _callBack = (materialIds) =>
            {
                ResetList();
            };

        // After the composite window reports back, rows are refreshed in place, or rebuilt when
        // the gem count changed.
        compositeItemWindow.OpenByScene(gemData, _callBack);
    }

    public void OnHomeClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    #endregion


}
