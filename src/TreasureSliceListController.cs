/*
 * Lists every treasure slice in the player's bag as a reusable row under a grid and opens the
 * composite view for a chosen slice. Each open rebuilds the list: rows are created or destroyed
 * until their count matches the slices, the slices are sorted, and each row is refilled in order.
 * Completion of a composite is passed on to the treasure system so it can open the new treasure's
 * info.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class TreasureSliceListController : MonoBehaviour
{
	[SerializeField] private TreasureCompositeUI treasureComposite;
	[SerializeField] private GameObject singleTreasureClipObject;
	[SerializeField] private UIScrollView scrollView;
	[SerializeField] private UIGrid treasureClipGrid;

	/// <summary>
	/// A row pool kept between opens; after CreateTreasureSliceUI runs, its count matches the slice
	/// count.
	/// </summary>
	private List<SingleTreasureClipUI> treasureClipUIs = new List<SingleTreasureClipUI> ();
	[SerializeField] private HomepageTreasureSystem homepageTreasureSystem;

	public void OpenTreasureSliceList () //開啟時
	{
		homepageTreasureSystem.SetLayer (TreasureSystemEntrance.TreasureLayerEnum.treasureSliceList);
		gameObject.SetActive (true);
		CreateTreasureSliceUI ();
		homepageTreasureSystem.UpdateSelectHint ();
		homepageTreasureSystem.UpdateTagButton ();
	}

	public void CloseTreasureSliceList ()
	{
		scrollView.ResetPosition ();
		gameObject.SetActive (false);
	}

	private void CreateTreasureSliceUI ()
	{
		var treasureSlices = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type == PackType.treasureSlice).ToList ();
		if (treasureSlices.Count != treasureClipUIs.Count) {
			if (treasureSlices.Count > treasureClipUIs.Count) {
				var createAmount = treasureSlices.Count - treasureClipUIs.Count;
				for (int i = 0; i < createAmount; i++) {
					var singleTreasureClip = Instantiate (singleTreasureClipObject);
					var clip = singleTreasureClip.GetComponent<SingleTreasureClipUI> ();
					treasureClipUIs.Add (clip);
					singleTreasureClip.transform.parent = treasureClipGrid.transform;
					singleTreasureClip.transform.localScale = Vector3.one;
				}
			} else {
				var removeAmount = treasureClipUIs.Count - treasureSlices.Count;
				for (int i = 0; i < removeAmount; i++) {
					// Rows are removed from the front. DestroyImmediate removes them at once, so
					// the grid's Reposition below does not lay out rows still waiting for
					// end-of-frame destruction.
					DestroyImmediate (treasureClipUIs [0].gameObject);
					treasureClipUIs.Remove (treasureClipUIs [0]);
				}
			}
		}
		var treasureService = TeldatiaModuleManager.dataModule.treasureService;
		// Sorted by treasure id first and then stably by whether enough slices are owned, so
		// composable slices come first and each group stays in id order. Slices for treasures 5
		// (enough), 2 (short) and 7 (enough) end up in the order 5, 7, 2.
		treasureSlices = treasureSlices.OrderBy (x => treasureService.GetTreasureDataBySliceID (x.itemId).id).ToList ();
		treasureSlices = treasureSlices.OrderByDescending (x => x.amount >= treasureService.GetTreasureDataBySliceID (x.itemId).compositeSliceItemAmount).ToList ();

		for (int i = 0; i < treasureSlices.Count; i++) {
			treasureClipUIs [i].SetTreasureClip (treasureSlices [i], this);
		}
		treasureClipGrid.Reposition ();
	}

	public void TreasureSliceSelected (Pack sliceItem_)
	{
		treasureComposite.OpenTreasureCompositeUI (sliceItem_);
	}

	public void CompositeFinishToOpenTreasureInfo (int treasureSid_)
	{
		homepageTreasureSystem.CompositeFinishToOpenTreasureInfo (treasureSid_);
	}

	public DynamicBatchingTexture GetDBTexture ()
	{
		return homepageTreasureSystem.GetDBTexture ();
	}
}
