using UnityEngine;
using System;

/// <summary>
/// Shows the equipped treasure (left) and the candidate (right) side by side and hands the
/// candidate to the caller on confirm, as CompareHolyTreasureWindow does for holy treasures.
/// </summary>
public class CompareTreasureWindow : MonoBehaviour
{
	private Packet.Treasure leftTreasure;
	private Packet.Treasure rightTreasure;

	[SerializeField] private TreasureInfoWindowBase leftTreasureInfo;
	[SerializeField] private TreasureInfoWindowBase rightTreasureInfo;
	[SerializeField] private UIButton cancelButton;
	[SerializeField] private UIButton confirmButton;
	[SerializeField] private GameObject loadingAnimation;
	private Action<Packet.Treasure> actionToDo;

	void Start()
	{
		EventDelegate.Add(cancelButton.onClick, new EventDelegate.Callback(OnCancelButtonClickedToDo));
		EventDelegate.Add(confirmButton.onClick, new EventDelegate.Callback(OnConfirmButtonClickedToDo));
	}

	/// <summary>
	/// parent_ and pos_ are not used here; both treasures must be non-null.
	/// </summary>
	public void OpenByScene(Transform parent_, Vector3 pos_, Packet.Treasure leftTreasure_, Packet.Treasure rightTreasure_, Action<Packet.Treasure> actionToDo_)
	{
		gameObject.SetActive(true);
		leftTreasure = leftTreasure_;
		rightTreasure = rightTreasure_;
		actionToDo = actionToDo_;
		leftTreasureInfo.OpenTreasureInfo(leftTreasure_.id);
		rightTreasureInfo.OpenTreasureInfo(rightTreasure_.id);
	}

	public void CloseCompareTreasure()
	{
		leftTreasureInfo.ClearTreasureInfo();
		rightTreasureInfo.ClearTreasureInfo();
		rightTreasure = null;
		loadingAnimation.SetActive(false);
		gameObject.SetActive(false);
	}

	public void OnCancelButtonClickedToDo()
	{
		CloseCompareTreasure();
	}

	/// <summary>
	/// The loading animation stays on until the caller closes the window after its request.
	/// </summary>
	private void OnConfirmButtonClickedToDo()
	{
		loadingAnimation.SetActive(true);
		actionToDo(rightTreasure);
	}
}
