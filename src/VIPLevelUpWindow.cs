/*
 * Shows a popup when the player's VIP level rises. The static OpenByResources call reuses the live
 * instance, or loads one through FrontView and then opens it. Opening reads the old and new VIP
 * levels and the VIP table, shows both class names, and reveals the new level's content half a
 * second later, with an optional sound. The stored old level is then set to the current level.
 * Closing destroys the window and is limited to one accepted click per half second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VIPLevelUpWindow : FrontView
{
	public UILabel oldVipNameTitle;
	public UILabel newVipNameTitle;
	public UILabel vipContentLabel;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so OpenByResources loads a fresh window once the old
	/// one is destroyed.
	/// </summary>
	private static VIPLevelUpWindow inst;
	private bool canClick = true;

	private int playerVipLevel;
	private int playerOldVipLevel;
	private VipData[] vipData;

	private void Awake()
	{
		inst = this;
	}

	public static void OpenByResources()
	{
		if (inst == null) {
			FrontView.GetFrontView<VIPLevelUpWindow>((vipLevelUp) => {
				vipLevelUp.OpenByScene();
			});
		} else {
			inst.OpenByScene();
		}
	}

	private void OpenByScene()
	{
		playerOldVipLevel = TeldatiaModuleManager.dataModule.playerService.oldVipLevel;
		playerVipLevel = TeldatiaModuleManager.dataModule.playerService.vipLevel;
		vipData = TeldatiaModuleManager.dataModule.vipService.GetVipData();
		StartCoroutine (CreateVipData ());
		// Overwritten after both levels were read, so a later open compares from the current
		// level.
		TeldatiaModuleManager.dataModule.playerService.oldVipLevel = playerVipLevel;
		Open();
	}

	private IEnumerator CreateVipData()
	{
		// Both levels index vipData directly, so each must lie within the table.
		oldVipNameTitle.text = vipData[playerOldVipLevel].className;
		newVipNameTitle.text = vipData[playerVipLevel].className;
		yield return new WaitForSeconds(0.5f);
		vipContentLabel.text = vipData[playerVipLevel].vipContent;
		
		UIPlaySound playSound = vipContentLabel.gameObject.GetComponent<UIPlaySound>();
		if(playSound != null){ playSound.Play(); }
	}
	
	public void OnCloseClick()
	{
		if (CanClickCheck())
			Destroy (inst.gameObject);
	}

	public bool CanClickCheck()
	{
		if (canClick) {
			// A second click within 0.5 seconds returns false, and the first click destroys the
			// window.
			canClick = false;
			StartCoroutine (DelayClick ());
			return true;
		}
		return false;
	}

	private IEnumerator DelayClick()
	{
		yield return new WaitForSeconds(0.5f);
		canClick = true;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		inst = null;
	}
}
