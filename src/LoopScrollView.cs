/*
 * Recycling scroll list on NGUI. Show builds a small pool of ScrollItem objects from a prefab.
 * While the user drags, LateUpdate moves the item that has scrolled out at one end to the other
 * end and shifts firstDataIndex. ShowItem then rebinds every pooled item to data starting at
 * firstDataIndex. Update pauses scrolling while more front views are open than when Show ran, and
 * toggles the prev and next buttons. MoveAt, Next and Prev move the panel with a SpringPanel,
 * whose isSpring flag lets LateUpdate keep recycling after a drag ends.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(UIScrollView))]
public class LoopScrollView : MonoBehaviour
{
	public delegate void OnItemClick (ScrollItem scrollItem);

	private OnItemClick onItemClick;

	/// <summary>
	/// 滑動的 Panel。
	/// NOTE: NGUI 的 Mask 概念，此物件標有 UIPanel 稱為 Panel。
	/// </summary>
	private UIPanel panel;

	/// <summary>
	/// Panel 初始座標點。
	/// </summary>
	private Vector3 startPos;
	/// <summary>
	/// startPos is kept from the first Initialize, so later Show calls reset the panel to its
	/// original spot and not to wherever it was scrolled.
	/// </summary>
	private bool hasSetStartPos = false;
	/// <summary>
	/// 裝物件的容器，會自動整齊排隊。
	/// </summary>
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UILabel tipLabel;
	/// <summary>
	/// 是否一次視窗只顯示一個物件。
	/// 將此變數設為 True 時，NGUI UIGrid 的 cellHeight or cellWidth 欄位部分會自動以 panel 的大小帶入。
	/// 請初始化時，確認 UIGrid maxPerLine 部分有設定一次只顯示幾個物件。
	/// 不然兩個物件設定 UIGrid cellHeight or cellWidth 相同，動態排序物件時可能會導致物件重疊。
	/// 即(Panel * 設定個數)等於 cellHeight or cellWidth
	/// </summary>
	[SerializeField]
	private bool isOnePerShow;
	[SerializeField]
	private GameObject prevButton;
	[SerializeField]
	private GameObject nextButton;

	/// <summary>
	/// UI 滾動展示物件。
	/// </summary>
	public UIScrollView scrollView;

	/// <summary>
	/// 視窗裡存放的物件。
	/// </summary>
	private List<ScrollItem> itemList;

	/// <summary>
	/// 外部所需展示的資料。
	/// </summary>
	private List<object> data;

	/// <summary>
	/// Cell size plus an axis mask: (cellWidth, cellHeight, 1, 0) when horizontal and (cellWidth,
	/// cellHeight, 0, 1) when vertical, so the offset in LateUpdate moves along one axis only.
	/// </summary>
	private Vector4 posParam;

	/// <summary>
	/// Index into data of the item at the front of itemList.
	/// </summary>
	public int firstDataIndex = 0;

	private bool isHorizontal;

	private SpringPanel springPanel;

	private bool isSpring = false;

	/// <summary>
	/// Position in itemList of the last item that received data in ShowItem; CheckDisappear watches
	/// its visibility for the next button.
	/// </summary>
	private int lastItemIndex = 0;
	/// <summary>
	/// The count passed to Show, not the pool size. LateUpdate skips recycling when the data fits
	/// within it.
	/// </summary>
	private int showMaxCount;

	private bool isInit = false;

	private UIProgressBar progressBar;

	/// <summary>
	/// FrontView.FrontViewAmount at the time of Show; Update compares against it.
	/// </summary>
	private int startWindowCount;

	private bool isRun;

	public List<ScrollItem> GetItemList()
	{
		return itemList;
	}

	public void Show<T> (GameObject prefab, int showMaxCount, List<T> data, OnItemClick onItemClick = null, string tipText = "")
	{
		Show (prefab, showMaxCount, data, onItemClick, Vector2.zero, tipText);
	}

	public void Show<T> (GameObject prefab, int showMaxCount, List<T> data, OnItemClick onItemClick, Vector2 panelRect, string tipText = "")
	{
		// A null prefab or empty data shows the tip text, stops both update loops and removes the
		// pool.
		if (prefab == null || data == null || data.Count <= 0) {
			if (tipLabel != null) {
				tipLabel.text = tipText;
				tipLabel.enabled = true;
			}
			isRun = false;
			DestroyItem ();
			return;
		}

		isRun = true;
		this.startWindowCount = FrontView.FrontViewAmount;

		// Initialize clears onItemClick, so the callback has to be assigned after it.
		Initialize (panelRect);
		this.onItemClick = onItemClick;
		SetupData (data);
		this.showMaxCount = showMaxCount;
		SetupItems (prefab, showMaxCount);
		ShowItem ();

		isInit = true;
	}

	private void Initialize (Vector2 panelRect)
	{
		if (grid == null) {
			TeldatiaDebug.LogWarning ("LoopScrollView.Initialize(): 請在 UIScrollView 物件底下，新增一個 UIGrid 物件！並拖曳至 Inspector。");
		}

		if (tipLabel != null) {
			tipLabel.enabled = false;
		}

		isHorizontal = grid.arrangement == UIGrid.Arrangement.Horizontal;

		if (panel == null) {
			panel = GetComponent<UIPanel> ();
		}

		if (panelRect != Vector2.zero) {
			panel.SetRect (0, 0, panelRect.x, panelRect.y);
		}

		if (!hasSetStartPos) {
			startPos = transform.localPosition;	
			hasSetStartPos = true;
		}

		// With isOnePerShow, the cell along the scroll axis equals the panel size, so one item
		// fills the view.
		if (isOnePerShow) {
			if (isHorizontal) {
				grid.cellWidth = panel.width;
			} else {
				grid.cellHeight = panel.height;
			}
		}

		if (scrollView == null) {
			scrollView = GetComponent<UIScrollView> ();
		}

		// A scroll bar is added when missing, so progressBar is set before InitializePanel writes
		// its value.
		if (isHorizontal) {
			if (scrollView.horizontalScrollBar == null) {
				scrollView.horizontalScrollBar = gameObject.AddComponent<UIScrollBar> ();
			}
			progressBar = scrollView.horizontalScrollBar;
		} else {
			if (scrollView.verticalScrollBar == null) {
				scrollView.verticalScrollBar = gameObject.AddComponent<UIScrollBar> ();
			}
			progressBar = scrollView.verticalScrollBar;
		}

		InitializePanel ();

		onItemClick = null;

		posParam = new Vector4 (grid.cellWidth, grid.cellHeight, isHorizontal ? 1 : 0, isHorizontal ? 0 : 1);
	}

	/// <summary>
	/// 將滑動元件的座標點與拉桿進度歸零。
	/// </summary>
	private void InitializePanel ()
	{
		transform.localPosition = startPos;
		panel.clipOffset = Vector2.zero;
		progressBar.value = 0;
	}

	private void SetupData<T> (List<T> data)
	{
		// The previous list is cleared, and the items are then copied into a fresh object list.
		if (this.data != null)
			this.data.Clear ();

		this.data = new List<object> ();

		foreach (T item in data) {
			this.data.Add (item);
		}
	}

	/// <summary>
	/// Replaces the data without rebuilding the pool or calling ShowItem, so the new values appear
	/// on the next rebind.
	/// </summary>
	public void UpdateData<T> (List<T> data_)
	{
		if (this.data != null) {
			this.data.Clear ();
		} else {
			this.data = new List<object> ();
		}

		foreach (T item in data_) {
			data.Add (item);
		}
	}

	private void SetupItems (GameObject prefab, int showMaxCount)
	{	
		DestroyItem ();

		// Pool size is one more than the visible count, and at least 3: showMaxCount 1 gives 3
		// items and 4 gives 5. The parameter is changed here, not the showMaxCount field.
		showMaxCount = Mathf.Max (3, showMaxCount + 1);

		itemList = new List<ScrollItem> ();

		//毎新增一個物件，UIGrid會自動排序。
		for (int i = 0; i < showMaxCount; i++) {
			GameObject go = NGUITools.AddChild (grid.gameObject, prefab);
			// Clones are named by replacing "(Clone)" with their index.
			go.name = go.name.Replace ("(Clone)", i.ToString ());
			if (!go.activeInHierarchy) {
				go.SetActive (true);
			}
			ScrollItem scrollItem = go.GetComponent<ScrollItem> ();
			itemList.Add (scrollItem);
		}

		firstDataIndex = 0;

		//更新物件排序。
		grid.Reposition ();
	}

	private void DestroyItem ()
	{
		if (itemList == null) {
			return;
		}

		for (int i = 0; i < itemList.Count; i++) {
			ScrollItem scrollItem = itemList [i];
			NGUITools.Destroy (scrollItem.gameObject);
		}
		itemList.Clear ();
	}

	public void ClearContent ()
	{
		DestroyItem ();
		data = null;
		isRun = false;
		isInit = false;
	}

	/// <summary>
	/// 塞入資料至視窗的物件裡。
	/// </summary>
	private void ShowItem ()
	{
		// Items past the end of data are hidden. With 5 items, firstDataIndex 0 and 3 data
		// entries, items 3 and 4 become inactive.
		for (int i = 0; i < itemList.Count; i++) {
			int index = i + firstDataIndex;
			if (index >= data.Count) {
				itemList [i].gameObject.SetActive (false);
			} else {
				itemList [i].ShowItem (data [index], onItemClick);
				itemList [i].gameObject.SetActive (true);
				lastItemIndex = i;
			}
		}
	}

	void Update ()
	{
		if (!isRun) {
			return;
		}
		if (!isInit) {
			return;
		}
		// While a newer front view is open, the scroll view is disabled; it is re-enabled once the
		// count drops back.
		if (startWindowCount < FrontView.FrontViewAmount && scrollView.enabled == true) {
			scrollView.enabled = false;
		}

		if (startWindowCount >= FrontView.FrontViewAmount && scrollView.enabled == false) {
			scrollView.enabled = true;
		}
		CheckDisappear ();
	}

	void LateUpdate ()
	{
		if (!isRun) {
			return;
		}
		if (!isInit) {
			return;
		}
		// Recycling runs only during a drag or a spring move.
		if (!scrollView.isDragging && !isSpring) {
			return;
		}

		if (itemList == null) {
			return;
		}

		if (data.Count <= showMaxCount) {
			return;
		}

		int i = -1;
		int j = -1;
		int dir = 0;
		bool isVisible1 = itemList [0].Widget.isVisible;
		bool isVisible2 = itemList [itemList.Count - 1].Widget.isVisible;

		// When both end items are visible, or both hidden, no item needs moving.
		if (isVisible1 == isVisible2) {
			return;
		}

		// The first item in view means scrolling toward the start. The last item moves one cell
		// before the first, left when horizontal or up when vertical, and firstDataIndex drops by
		// one. Nothing moves if firstDataIndex is already 0.
		if (isVisible1) {
			if (firstDataIndex <= 0) {
				return;
			}
			i = itemList.Count - 1;
			j = 0;
			dir = isHorizontal ? -1 : 1;
			firstDataIndex--;
		} else if (isVisible2) {
			if (firstDataIndex + itemList.Count >= data.Count) {
				return;
			}
			i = 0;
			j = itemList.Count - 1;
			dir = isHorizontal ? 1 : -1;
			firstDataIndex++;
		}

		if (i > -1) {
			ScrollItem item = itemList [i];
			// For a horizontal list with cellWidth 200 and dir 1, the offset is (200, 0, 0).
			Vector3 pos = new Vector3 (dir * posParam.x * posParam.z, dir * posParam.y * posParam.w, 0);
			item.Widget.cachedTransform.localPosition = itemList [j].Widget.cachedTransform.localPosition + pos;
			// The list order is updated to match the new positions, then ShowItem refills all
			// items from firstDataIndex.
			itemList.RemoveAt (i);
			itemList.Insert (j, item);
			ShowItem ();
		}
	}

	/// <summary>
	/// 檢查是否在顯示前項或末項；
	/// 在顯示前項關閉 PrevButton
	/// 在顯示末項關閉 NextButton
	/// </summary>
	private void CheckDisappear ()
	{
		bool isPrev = false;
		bool isNext = false;
		// Prev is hidden only when the first data entry is at the front and visible. Next is
		// hidden when the last filled item is visible.
		isPrev = (firstDataIndex == 0 && itemList [0].Widget.isVisible);

		isNext = itemList [lastItemIndex].Widget.isVisible;

		if (prevButton != null && prevButton.activeSelf != !isPrev) {
			prevButton.SetActive (!isPrev);
		}

		if (nextButton != null && nextButton.activeSelf != !isNext) {
			nextButton.SetActive (!isNext);
		}
	}

	public void MoveAt (int index)
	{
		if (data == null) {
			TeldatiaDebug.LogWarning ("LoopScrollView.MoveAt(): 尚未有Data資料！");
			return;
		}
		if (index >= data.Count) {
			TeldatiaDebug.LogWarning ("LoopScrollView.MoveAt(): 超出Data List 長度！");
			return;
		}
		if (index < 0) {
			TeldatiaDebug.LogWarning ("LoopScrollView.MoveAt(): Index 不可小於0！");
			return;
		}
		// The spring target uses the current firstDataIndex, read before it is changed to index
		// below: the panel comes to rest on the first row, which ShowItem then fills from index.
		springPanel = SpringPanel.Begin (gameObject, startPos + (isHorizontal ? -(Vector3.right * grid.cellWidth * firstDataIndex) : (Vector3.up * grid.cellHeight * firstDataIndex)), 50);
		isSpring = true;
		springPanel.onFinished = OnSpringFinish;
		// When index is already the first entry, the items need no refill.
		if (index == firstDataIndex) {
			return;
		}
		firstDataIndex = index;
		ShowItem ();
	}

	public void Next ()
	{
		// Moves the content one cell toward later items: left by cellWidth or up by cellHeight
		// from where it is now. Prev moves it the opposite way.
		springPanel = SpringPanel.Begin (gameObject, isHorizontal ? (transform.localPosition - Vector3.right * grid.cellWidth) : (transform.localPosition + Vector3.up * grid.cellHeight), 10);
		isSpring = true;
		springPanel.onFinished = OnSpringFinish;
	}
		
	public void Prev ()
	{
		springPanel = SpringPanel.Begin (gameObject, isHorizontal ? (transform.localPosition + Vector3.right * grid.cellWidth) : (transform.localPosition - Vector3.up * grid.cellHeight), 10);
		isSpring = true;
		springPanel.onFinished = OnSpringFinish;
	}

	protected void Next (int page)
	{
		// Both page versions spring to an absolute spot, page cells from startPos, using the same
		// formula.
		springPanel = SpringPanel.Begin (gameObject, isHorizontal ? startPos - page * Vector3.right * grid.cellWidth : startPos + page * Vector3.up * grid.cellHeight, 10);
		isSpring = true;
		springPanel.onFinished = OnSpringFinish;
	}

	protected void Prev (int page)
	{
		springPanel = SpringPanel.Begin (gameObject, isHorizontal ? startPos - page * Vector3.right * grid.cellWidth : startPos + page * Vector3.up * grid.cellHeight, 10);
		isSpring = true;
		springPanel.onFinished = OnSpringFinish;
	}

	private void OnSpringFinish ()
	{
		isSpring = false;
	}
}
