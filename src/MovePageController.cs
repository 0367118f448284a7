/*
 * Pages through a list of objects with NGUI's UICenterOnChild. Prev and next center the neighbour
 * of the currently centered object, and wrap at the ends when CanMoveLoop is set. canClickEvent
 * acts as a lock: it is called with true before a move, and a false return blocks the move.
 * ReleaseClickState later calls it with false, half a second after a move. Start hooks
 * OnCenterObjectChanged, so onMoveFinishedCallback gets the new index and object after each
 * centering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(UICenterOnChild))]
public class MovePageController :MonoBehaviour
{
	public UICenterOnChild uiCenterOnChild;
	public List<GameObject> GameObjectList = new List<GameObject> ();
	public Func<bool,bool> canClickEvent;
	public Action<int,GameObject> onMoveFinishedCallback;
	
	[Tooltip ("循環")]
	public bool CanMoveLoop;
	
	void Start ()
	{
		if (uiCenterOnChild == null) {
			uiCenterOnChild = GetComponent<UICenterOnChild> ();
		}
		
		uiCenterOnChild.onCenter = OnCenterObjectChanged;
	}
	
	void Update ()
	{
	
	}
	
	void OnDestroy ()
	{
		if (canClickEvent != null) {
			canClickEvent = null;
		}
	}

	/// <summary>
	/// Runs the same checks as OnPrevClick without moving anything.
	/// </summary>
	public bool CanPrevClick()
	{
		if (GameObjectList.Count <= 0) {
			return false;
		}
		// Calls canClickEvent(true) and then releases it, so checking alone leaves the click state unlocked.
		if (canClickEvent != null && !canClickEvent(true)) {
			return false;
		}
		ReleaseClickState ();
		int centerIndex = GetCurrentIndex ();
		if (centerIndex == -1) {
			return false;
		}
		// At index 0 without looping, there is nothing to the left.
		if (centerIndex <= 0 && !CanMoveLoop) {
			return false ;
		}
		return true;
	}
	/// <summary>
	/// 左移
	/// </summary>
	public void OnPrevClick ()
	{
		if (GameObjectList.Count <= 0) {
			return;
		}
		if (canClickEvent != null && !canClickEvent (true)) {
			return;
		}
		// Releases the lock half a second later, even when no move follows below.
		Invoke (nameof (ReleaseClickState), 0.5f);
		int centerIndex = GetCurrentIndex ();
		if (centerIndex == -1) {
			return;
		}
		// At index 0 with CanMoveLoop, the last page is centered; without it, nothing moves.
		if (centerIndex == 0) {
			if (CanMoveLoop) {
				uiCenterOnChild.CenterOn (GameObjectList [GameObjectList.Count - 1].transform);
			}
		} else {
			uiCenterOnChild.CenterOn (GameObjectList [centerIndex - 1].transform);
		}
		
	}

	public bool CanNextClick()
	{
		if (GameObjectList.Count <= 0) {
			return false;
		}
		if (canClickEvent != null && !canClickEvent(true)) {
			return false;
		}
		ReleaseClickState ();
		int centerIndex = GetCurrentIndex ();
		if (centerIndex == -1) {
			return false;
		}
		// At the last index without looping, there is nothing to the right.
		if (centerIndex + 1 >= GameObjectList.Count && !CanMoveLoop) {
			return false ;
		}
		return true;
	}
	/// <summary>
	/// 右移
	/// </summary>
	public void OnNextClick ()
	{
		if (GameObjectList.Count <= 0) {
			return;
		}
		if (canClickEvent != null && !canClickEvent (true)) {
			return;
		}
		Invoke (nameof (ReleaseClickState), 0.5f);
		int centerIndex = GetCurrentIndex ();
		if (centerIndex == -1) {
			return;
		}
		if (centerIndex == GameObjectList.Count - 1) {
			if (CanMoveLoop) {
				uiCenterOnChild.CenterOn (GameObjectList [0].transform);
			}
		} else {
			uiCenterOnChild.CenterOn (GameObjectList [centerIndex + 1].transform);
		}
	}

	/// <summary>
	/// 直接移動到指定頁
	/// </summary>
	public void MoveToIndex (int index)
	{
		// Out-of-range indices fall back to the first page.
		if (index < 0 || index >= GameObjectList.Count) {
			index = 0;
		}
		uiCenterOnChild.CenterOn (GameObjectList [index].transform);
		
	}
	
	public int GetCurrentIndex ()
	{
		// Matches by name, so pages need distinct names. The first match wins, and -1 means the
		// centered object is not in the list.
		return GameObjectList.FindIndex (x => x.name == uiCenterOnChild.centeredObject.name);
	}

	/// <summary>
	/// 解除btn禁用
	/// </summary>
	void ReleaseClickState ()
	{
		if (canClickEvent != null) {
			canClickEvent (false);
		}
	}
	/// <summary>
	/// 新增物件到列表
	/// </summary>
	public void AddGameObject (GameObject newObj)
	{
		GameObjectList.Add (newObj);
	}
	/// <summary>
	/// 移除物件
	/// </summary>
	public void RemoveGameObject (GameObject removeObj)
	{
		GameObjectList.Remove (removeObj);
		
	}
	/// <summary>
	/// 移除所有物件
	/// </summary>
	public void RemoveAllObject ()
	{
		// Pages are deactivated, not destroyed, before the list is emptied.
		foreach (var page in GameObjectList) { 
			page.SetActive (false);
		}
		GameObjectList.Clear ();
	}
	
	void OnCenterObjectChanged (GameObject obj)
	{
		if (onMoveFinishedCallback != null) {
			onMoveFinishedCallback (GetCurrentIndex (), uiCenterOnChild.centeredObject);
		}
	}
}
