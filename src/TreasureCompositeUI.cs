/*
 * Shows one treasure slice item with the treasure it builds, the owned versus needed slice count
 * and, when the treasure has one, its exclusive partner and buff text. It then combines the slices
 * into the treasure on request. OpenTreasureCompositeUI stores the item and fills the view. The
 * composite button opens a hint window when slices are short, or otherwise sends a mix request to
 * the server. A successful reply removes the spent slices from the bag, adds the new treasure
 * marked new, plays the composite animation, and then hands the new treasure's id to the slice
 * list controller before closing.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Packet;

public class TreasureCompositeUI : FrontView
{
	/// <summary>
	/// The slice item being shown; it is set on open and read by the handlers, so the view must be
	/// opened before the composite button is used.
	/// </summary>
	protected Pack sliceItem;

	/// <summary>
	/// The treasure returned by the last successful mix; AnimationEndFunc reads its id after the
	/// animation.
	/// </summary>
	private Packet.Treasure newTreasure;
	private TreasureData treasureData;
	[SerializeField] private UIButton closeButton;
	[SerializeField] private UILabel treasureName;
	[SerializeField] private UISprite treasureJobIcon;
	[SerializeField] private UITexture exclusivePartnerIcon;
	[SerializeField] private UILabel exclusiveBuffIntro;
	[SerializeField] private UITexture sliceIcon;
	[SerializeField] private UISprite sliceTypeIcon;
	[SerializeField] private UILabel sliceAmount;
	[SerializeField] private UITexture treasureIcon;
	[SerializeField] private LongPressListener longPressListener;

	[SerializeField] private UIButton compositeButton;
	[SerializeField] private Animator compositeAnimator;

	[SerializeField] private TreasureSliceListController treasureSliceListController;
	private bool needToDoLongPressEvent = false;
	private System.Action onCloseToDo;

	void Start ()
	{
		EventDelegate.Add (closeButton.onClick, OnCloseButtonClickedToDo);
		EventDelegate.Add (compositeButton.onClick, OnCompositeButtonClickedToDo);
	}

	/// <summary>
	/// The close callback is stored after the view is filled and called by CloseTreasureComposite.
	/// </summary>
	public void OpenTreasureCompositeUI (Pack treasureSliceItem_, System.Action onCloseToDo_ = null)
	{
		sliceItem = treasureSliceItem_;
		TreasureClipSelected ();
		onCloseToDo = onCloseToDo_;
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Clearing the callback after calling it means each open's callback runs at most once, even if
	/// the view is closed again.
	/// </summary>
	public void CloseTreasureComposite ()
	{
		ClearTreasureComposite ();
		if (onCloseToDo != null) {
			onCloseToDo ();
			onCloseToDo = null;
		}
		OnClose ();
	}

	public void TreasureClipSelected ()
	{
		treasureName.text = sliceItem.detail.name;
		TeldatiaNGUITools.SetSliceIcon (sliceTypeIcon, sliceItem.detail);

		treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID (sliceItem.detail.id);
		// Icons load asynchronously on the view manager's coroutine runner, and a null texture
		// leaves the old one in place. ClearTreasureComposite does not clear these two icons, so
		// the previous treasure's images can show until loading finishes.
		ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset<Texture2D> (sliceItem.detail.spriteName, tex_ => {
			if (tex_ != null) {
				sliceIcon.mainTexture = tex_;
			}
		}));
		ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset<Texture2D> (treasureData.spriteName, tex_ => {
			if (tex_ != null) {
				treasureIcon.mainTexture = tex_;
			}
		}));
		// The partner icon, job sprite and buff text are filled only when the treasure has an
		// exclusive partner; for other treasures they keep the blanks ClearTreasureComposite left
		// on close.
		if (treasureData.exclusivePartner != null) {
			ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset<Texture2D> (treasureData.exclusivePartner.icon, tex_ => {
				if (tex_ != null) {
					exclusivePartnerIcon.mainTexture = tex_;
				}
			}));
			var iconData = treasureData.exclusivePartner.jobType;
			TeldatiaModuleManager.guiModule.ChangeSprite (treasureJobIcon, iconData.iconAtlas, iconData.icon);
			// Reads the first buff of the exclusive group, so a treasure with an exclusive partner
			// needs at least one entry there.
			exclusiveBuffIntro.text = treasureData.exclusiveBuffGroup [0].description + treasureData.exclusiveBuffGroup [0].buffId.description;
		}
		UpdateAmount ();

		// Assigning rather than adding keeps one handler of each kind, however often the view
		// opens.
		longPressListener.onLongPress = OnLongPress;
		longPressListener.onClick = OnLongPressClick;
	}

	/// <summary>
	/// Builds an NGUI colour-tagged count in which the owned amount is red when it is below the
	/// amount needed. With 3 owned and 10 needed, the text is [FF0000]3[321400]/[006C09]10.
	/// </summary>
	protected void UpdateAmount ()
	{
		var spendAmount = treasureData.compositeSliceItemAmount;
		if (sliceItem.amount < spendAmount) {
			sliceAmount.text = "[FF0000]";
		} else {
			sliceAmount.text = "[321400]";
		}
		sliceAmount.text += sliceItem.amount + "[321400]/[006C09]" + spendAmount;
	}

	private void ClearTreasureComposite ()
	{
		treasureName.text = string.Empty;
		exclusivePartnerIcon.mainTexture = null;
		treasureJobIcon.spriteName = string.Empty;
		exclusiveBuffIntro.text = string.Empty;
	}

	private void OnCloseButtonClickedToDo ()
	{
		CloseTreasureComposite ();
	}

	private void OnCompositeButtonClickedToDo ()
	{
		// Treasure data is looked up again from the slice id; if none exists, the click does
		// nothing.
		var treasure = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID (sliceItem.detail.id);
		if (treasure == null) {
			return;
		}
		if (sliceItem.amount < treasure.compositeSliceItemAmount) {//拼圖數量不足
			GetEquipMaterialHintWindow.OpenByResources (sliceItem.detail);
		} else {
			// The request names only the treasure id; the result arrives in
			// OnReceiveMixTreasurePacketToDo.
			View.SendPacketToServer<MixTreasurePacketRes> (new MixTreasurePacket () {
				treasureId = treasure.id
			}, OnReceiveMixTreasurePacketToDo, true);
		}
	}

	private void OnReceiveMixTreasurePacketToDo (MixTreasurePacketRes packetRes_)
	{
		// Only error code 0 changes any state; -270101 shows an error window, and any other code
		// is ignored here.
		switch (packetRes_.errorCode) {
		case 0:
			var oldSlice = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData (packetRes_.treasure.treasureId);
			// The spent slices are subtracted from the local bag by the treasure's slice cost;
			// treasures without a slice item skip this step.
			if (oldSlice.sliceItem != null) {
				var sliceItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId (oldSlice.sliceItem.id);
				TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount (sliceItem.id, oldSlice.compositeSliceItemAmount);
			}
			packetRes_.treasure.IsNew = true;
			TeldatiaModuleManager.dataModule.treasureService.AddNewTreasure (packetRes_.treasure);

			newTreasure = packetRes_.treasure;
			StartCoroutine (WaitCompositeAnimation (packetRes_.treasure.id));
			break;
		case -270101://該碎片不存在
			NewMessageWindow.ErrorCode (TeldatiaModuleManager.dataModule.GetGameText ("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
			break;
		}
	}

	/// <summary>
	/// Waits exactly the length of the controller's first animation clip before hiding the
	/// animator, so the clip order in the controller decides the delay.
	/// </summary>
	private IEnumerator WaitCompositeAnimation (int treasureSid_)
	{
		TeldatiaModuleManager.audioMoule.PlaySE ("se_treasure_01");
		compositeAnimator.gameObject.SetActive (true);
		compositeAnimator.Play (0);
		yield return new WaitForSeconds (compositeAnimator.runtimeAnimatorController.animationClips [0].length);
		compositeAnimator.gameObject.SetActive (false);
		AnimationEndFunc ();
	}

	/// <summary>
	/// An overridable finish step; by default it opens the new treasure's info through the slice
	/// list controller and then closes this view.
	/// </summary>
	protected virtual void AnimationEndFunc ()
	{
		treasureSliceListController.CompositeFinishToOpenTreasureInfo (newTreasure.id);
		CloseTreasureComposite ();
	}

	private void OnLongPress (GameObject object_, bool isLongPress_)//長按
	{
		// Only the press start (isLongPress_ true) shows the tooltip; the release does nothing.
		if (isLongPress_) {
			TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition (object_, sliceItem.detail);
		}
	}

	private void OnLongPressClick (GameObject object_)//點一下
	{
		if (sliceItem == null) {
			return;
		}
		GetEquipMaterialHintWindow.OpenByResources (sliceItem.detail);
	}
}
