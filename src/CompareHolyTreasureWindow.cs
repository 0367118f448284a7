/*
 * Shows two holy treasures side by side in two info panels and hands the changed one to a callback
 * supplied by the caller. OpenByScene stores both packets and the callback, activates the window
 * and fills each panel by treasure id. Confirm shows the loading animation and invokes the
 * callback. Cancel, or any call to CloseCompareTreasure, clears both panels, hides the loading
 * animation and deactivates the window.
 */
using UnityEngine;
using System;

public class CompareHolyTreasureWindow : MonoBehaviour
{
		private Packet.HolyTreasure currentHolyTreasure;
		private Packet.HolyTreasure changedHolyTreasure;

		[SerializeField] private HolyTreasureInfoWindowBase
				currentHolyTreasureInfo;
		[SerializeField] private
		HolyTreasureInfoWindowBase changedHolyTreasureInfo;
		[SerializeField] private UIButton cancelButton;
		[SerializeField] private UIButton confirmButton;
		[SerializeField] private GameObject loadingAnimation;
		private Action<Packet.HolyTreasure> confirmFunc;

		private string arrowUpSpriteName = "ImgUpArrow";
		private string arrowDownSpriteName = "ImgDownArrow";

		// Use this for initialization
		void Start ()
		{
				EventDelegate.Add (cancelButton.onClick,
			new EventDelegate.Callback (OnCancelButtonClickedToDo));
				EventDelegate.Add (confirmButton.onClick, 
			new EventDelegate.Callback (OnConfirmButtonClickedToDo));
		}

		public void OpenByScene (Transform parent_, Vector3 pos_, Packet.HolyTreasure currentHolyTreasure_, Packet.HolyTreasure changedHolyTreasure_, Action<Packet.HolyTreasure> confirmFunc_)
		{
				gameObject.SetActive (true);
				currentHolyTreasure = currentHolyTreasure_;
				changedHolyTreasure = changedHolyTreasure_;
				confirmFunc = confirmFunc_;
				// OpenTreasureInfo returns early if the panel already shows this id, so reopening
				// with the same treasure keeps its current model and text.
				currentHolyTreasureInfo.OpenTreasureInfo (currentHolyTreasure_.id);
				changedHolyTreasureInfo.OpenTreasureInfo (changedHolyTreasure_.id);
		}

		public void CloseCompareTreasure ()
		{
				currentHolyTreasureInfo.ClearHolyTreasureInfo ();
				changedHolyTreasureInfo.ClearHolyTreasureInfo ();
				changedHolyTreasure = null;
				loadingAnimation.SetActive (false);
				gameObject.SetActive (false);
		}

		public void OnCancelButtonClickedToDo ()
		{
				CloseCompareTreasure ();
		}

		private void OnConfirmButtonClickedToDo ()
		{
				loadingAnimation.SetActive (true);
				// The window stays open with the loading animation visible until something calls
				// CloseCompareTreasure.
				confirmFunc (changedHolyTreasure);
		}
}
