/*
 * Keeps a static list of pop-up windows drawn in front of the current NGUI view, and gives each
 * newly opened window a panel depth above the windows already open at its priority. Open and
 * OpenWithoutFixPos add the window to the list, pick its depth through topDepth and reparent it
 * with SetParent. Open also pushes the window's content back inside the screen. The close paths
 * and OnDestroy take the window off the list again. GetFrontView loads a prefab named after the
 * component type and instantiates it. When the last window leaves, the list becomes null, and
 * every depth query then returns 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 畫面最前面的視窗
/// </summary>
public class FrontView : MonoBehaviour
{
    /// <summary>
    /// Each value's number is the base panel depth for windows of that level.
    /// </summary>
    public enum Priority
    {
        Depth500 = 500,
        Depth2000 = 2000,
        /// <summary>
        /// DepthTop is not a depth itself. topDepth stacks windows with this level above the
        /// highest depth reached by any other level.
        /// </summary>
        DepthTop = -1
    }
    /// <summary>
    /// The depth gap between stacked windows of the same level.
    /// </summary>
    private const int ADD_DEPTH = 20;

    [SerializeField]
    [Tooltip("前方畫面不包含Mask的父物件")]
    protected GameObject frontView;

    /// <summary>
    /// Shared by every instance in the order the windows opened. It may hold duplicates or
    /// destroyed entries until the FrontViewList getter prunes them.
    /// </summary>
    private static List<FrontView> frontViewList;
    protected UIPanel panel;
    /// <summary>
    /// Every read calls RemoveNullOrMissing and then replaces the list with a deduplicated copy
    /// that keeps first occurrences in order. Depth and count queries use this getter so they see
    /// the pruned list. RemoveFromList and the open paths use the raw field.
    /// </summary>
    private static List<FrontView> FrontViewList
    {
        get
        {
            if (frontViewList == null)
                return null;

            frontViewList.RemoveNullOrMissing();
            var tempArr = new List<FrontView>();
            foreach (var item in frontViewList)
            {
                if (tempArr.Contains(item))
                    continue;
                tempArr.Add(item);
            }
            frontViewList = tempArr;
            return frontViewList;
        }
    }
    [SerializeField]
    protected Priority priority = Priority.Depth500;

    void OnEnable() {
    }

    /// <summary>
    /// Has the same body as OnClose but cannot be overridden, so subclasses can hide a window
    /// without running their OnClose logic.
    /// </summary>
    protected void OnConfirm()
    {
        RemoveFromList();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 當物件被非正常關閉
    /// </summary>
    public virtual void OnClose()
    {
        RemoveFromList();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 警告!!，一般是用OnClose()關閉，所以要注意自己有沒有呼叫OnClose()！
    /// </summary>
    public virtual void OnDestroy()
    {
        RemoveFromList();
    }

    /// <summary>
    /// Removes one occurrence of this window. Setting the field to null when the list empties makes
    /// topDepth, GetTopDepthByPriority and FrontViewAmount return 0.
    /// </summary>
    void RemoveFromList()
    {
        if (frontViewList != null && frontViewList.Contains(this))
        {
            frontViewList.Remove(this);
            if (frontViewList.Count <= 0)
                frontViewList = null;
        }
    }

    /// <summary>
    /// 長按開視窗專屬
    /// </summary>
    protected void LongPressRevisionOpen(Transform parent, Vector3? localPosition = null)
    {
        Camera mainCam = (ViewManager.Inst.UI_Camera).GetComponent<Camera>();
        Bounds myBounds = NGUIMath.CalculateAbsoluteWidgetBounds(parent);
        float LeftX = mainCam.WorldToScreenPoint(parent.transform.position).x;
        // Screen.width / 2 is integer division. A parent on the right half gets an x of minus half
        // the width, and one on the left half gets plus half the width. For example, on a
        // 1920-wide screen a parent at screen x 1500 gives x = -960.
        float x = LeftX > (Screen.width / 2) ? -(Screen.width / 2) : (Screen.width / 2);
        // Measures the bounds centre's vertical distance from the middle of the screen.
        float y = (Screen.height / 2) - mainCam.WorldToScreenPoint(myBounds.center).y;
        Open(parent, new Vector3(x, y, 0));
    }

    protected void Open(Transform parent = null, Vector3? localPosition = null)
    {
        OpenListed(() => OpenAndFixPos(parent, localPosition));
    }

    /// <summary>
    /// A window whose opening threw leaves the list again, so that it can't break the depth of the later ones.
    /// </summary>
    private void OpenListed(Action open)
    {
        // Any exception from opening rolls back the list entry before it is rethrown.
        try
        {
            open();
        }
        catch
        {
            RemoveFromList();
            throw;
        }
    }

    private void OpenAndFixPos(Transform parent, Vector3? localPosition)
    {
        // The window must be in the list before topDepth is read. Otherwise the list could still
        // be null and the depth would come out as 0.
        if (frontViewList == null)
            frontViewList = new List<FrontView>();
        frontViewList.Add(this);
        if (panel == null)
            panel = GetComponent<UIPanel>();
        panel.depth = topDepth;
        // The panel stays disabled while it is reactivated and reparented, and is enabled again
        // only after its final parent is set.
        panel.enabled = false;

        gameObject.SetActive(true);
        SetParent(parent, localPosition);

        var canvasPanel = NGUITools.FindInParents<UIPanel>(parent == null ? gameObject : parent.gameObject);
        // Under a soft-clipping panel the window would be clipped to that panel's region, so it
        // moves up to that panel's parent.
        if (canvasPanel.clipping == UIDrawCall.Clipping.SoftClip)
            transform.parent = canvasPanel.transform.parent;
        panel.enabled = true;

        // 處理超出邊界
        if (frontView == null)
            return;
        var cam = NGUITools.FindCameraForLayer(frontView.layer);
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(frontView.transform);
        // bounds.min projects to the lower-left screen corner and bounds.max to the upper-right
        // corner.
        Vector3 bigPos = cam.WorldToScreenPoint(bounds.min);
        Vector3 smallPos = cam.WorldToScreenPoint(bounds.max);
        const float dis = 10f;
        Vector3 resetPos = frontView.transform.localPosition;

        // An off-screen edge is pushed back by its overshoot plus a 10-pixel margin. For example,
        // bigPos.x = -30 gives resetPos.x += 40. The right edge is checked only when the left edge
        // fits, and the same holds for the vertical pair.
        if (bigPos.x < 0f)
            resetPos.x += -bigPos.x + dis;
        else if (smallPos.x > Screen.width)
            resetPos.x -= smallPos.x - Screen.width + dis;

        if (bigPos.y < 0f)
            resetPos.y += -bigPos.y + dis;
        else if (smallPos.y > Screen.height)
            resetPos.y -= smallPos.y - Screen.height + dis;

        frontView.transform.localPosition = resetPos;
    }
    /// <summary>
    /// 不seize 不要主動修位置
    /// </summary>
    protected void OpenWithoutFixPos(Transform parent = null, Vector3? localPosition = null) {
        OpenListed(() => OpenInList(parent, localPosition));
    }

    /// <summary>
    /// Does the same listing, depth and reparenting steps as OpenAndFixPos, without the screen-edge
    /// correction.
    /// </summary>
    private void OpenInList(Transform parent, Vector3? localPosition) {
        if (frontViewList == null)
            frontViewList = new List<FrontView>();
        frontViewList.Add(this);
        if (panel == null)
            panel = GetComponent<UIPanel>();
        panel.depth = topDepth;
        panel.enabled = false;

        gameObject.SetActive(true);
        SetParent(parent, localPosition);

        var canvasPanel = NGUITools.FindInParents<UIPanel>(parent == null ? gameObject : parent.gameObject);
        if (canvasPanel.clipping == UIDrawCall.Clipping.SoftClip)
            transform.parent = canvasPanel.transform.parent;
        panel.enabled = true;
    }

    protected void SetParent(Transform parent, Vector3? localPosition = null)
    {
        if (parent == null)
        {
            // With no parent, an already visible window keeps its place. An inactive one moves
            // under the current view.
            if (!transform.gameObject.activeInHierarchy)
                CreateUtils.SetParent(transform, ViewManager.Inst.CurrentView.transform, Vector3.zero);
            return;
        }

        CreateUtils.SetParent(transform, parent, Vector3.zero);

        if (frontView == null)
            return;
        // localPosition applies to the inner frontView object, not to this transform, and only
        // when a parent was given.
        frontView.transform.localPosition = localPosition == null ? Vector3.zero : localPosition.Value;
    }

    protected static void GetFrontView<T>(Action<T> resFunc) where T : Component {
        TeldatiaDebug.Log("FrontView.GetFrontView<T>()：T = typeof(" + typeof(T).ToString() + ")！");
        ViewManager.Inst.StartCoroutine(GetFrontViewRoutine(resFunc));
    }

    /// <summary>
    /// The asset id is the component type's name, so the prefab must be stored under that name. If
    /// the prefab fails to load, the callback receives null.
    /// </summary>
    protected static IEnumerator GetFrontViewRoutine<T>(Action<T> resFunc) where T : Component
    {
        var assetId = typeof(T).Name;

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add(assetId);
        yield return ViewManager.Inst.StartCoroutine(work.Wait());

        var prefab = work.Load<GameObject>(assetId);
        if (prefab == null)
        {
            resFunc(null);
            yield break;
        }

        Transform parent = null;
        // A LoadingAnimation goes straight under the scene's UIRoot. Any other type waits frame by
        // frame until a current view exists.
        if (typeof(T).Name.Equals(typeof(LoadingAnimation).Name))
        {
            var uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
            parent = uiRoot.transform;
        }
        else
        {
            while (ViewManager.Inst.CurrentView == null) 
            {
                yield return null;
            }
            parent = ViewManager.Inst.CurrentView.transform;
        }
        var go = CreateUtils.CreateByPrefab<T>(prefab, parent, true);
        resFunc(go);
    }

    protected int topDepth
    {
        get
        {
            if (FrontViewList == null)
                return 0;

            if(priority == Priority.DepthTop) {
                var maxDepth = 0;
                Array arr = Enum.GetValues(typeof(Priority));
                foreach (Priority level in arr)
                {
                    if (level == Priority.DepthTop)
                        continue;
                    maxDepth = Mathf.Max(maxDepth, GetTopDepthByPriority(level));
                }
                // For example, if two Depth500 windows are listed and no Depth2000 window, the
                // loop gives max(500 + 2 × 20, 0) = 540. With one DepthTop window listed, the
                // result is 540 + 20 = 560. The count includes this window, because it is already
                // in the list.
                return maxDepth + (FrontViewList.Where(x => x.priority == priority).ToList().Count * ADD_DEPTH);
            }

            // Only active windows other than this one count here. Inactive windows still in the
            // list are ignored.
            var openViews = FrontViewList.Where(x => x.gameObject.activeSelf && x != this && x.priority == priority);
            if (openViews.Count() == 0)
                return (int)priority;

            int maxValue = openViews.Max(x => x.GetComponent<UIPanel>().depth);
            // For example, if another Depth500 window sits at depth 500, this window gets 520.
            return Mathf.Max(maxValue, (int)priority) + ADD_DEPTH;
        }
    }

    public static int GetTopDepthByPriority(Priority _priority) {
        if (FrontViewList == null)
            return 0;

        // Counts every listed window of the level, active or not. An empty level returns 0 rather
        // than its base depth.
        var levelViews = FrontViewList.Where(x => x.priority == _priority).ToList();
        if (levelViews == null || levelViews.Count <= 0)
            return 0;
        return (int)_priority + (levelViews.Count * ADD_DEPTH);
    }

    /// <summary>
    /// 前方視窗數量
    /// </summary>
    public static int FrontViewAmount
    {
        get
        {
            return FrontViewList == null ? 0 : FrontViewList.Count;
        }
    }

    /// <summary>
    /// 取得視窗的寬高
    /// </summary>
    public Vector2 GetSize()
    {
        var go = this.frontView;
        if (go == null)
            go = this.gameObject;

        // The camera comes from this object's layer, even when the bounds are measured on
        // frontView.
        Camera mainCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(go.transform);
        Vector3 min = mainCamera.WorldToScreenPoint(bounds.min);
        Vector3 max = mainCamera.WorldToScreenPoint(bounds.max);
        float width = Mathf.Round(max.x - min.x);
        float height = Mathf.Round(max.y - min.y);
        TeldatiaDebug.Log("視窗寬度=" + width + "，視窗高度=" + height);
        return new Vector2(width, height);
    }
    /// <summary>
    /// 當視窗被往前移動，調整它的子物件的深度
    /// </summary>
    public void ResetChildDepth()
    {
        UIPanel[] childPanels = this.gameObject.GetComponentsInChildren<UIPanel>(true);
        foreach (UIPanel childPanel in childPanels)
        {
            if (childPanel.gameObject != this.gameObject)
            {
                // Shifts each nested panel by this window's stacking depth. The window's own panel
                // is excluded because its depth was already set when it opened.
                childPanel.depth += topDepth;
            }
        }
    }
}
