/*
 * Fills the homepage player panel from the player service on Start: nickname, level, experience
 * fill and icon, skipping any widget that is unassigned. Click handlers lead to the account view
 * or the VIP view through a shared half-second click gate.
 */
using UnityEngine;
using System.Collections;


public class HomepagePlayerInfo : UnityEngine.MonoBehaviour
{
	[Tooltip("玩家使用頭像")]
	public UITexture PlayerIcon;
	[Tooltip("玩家暱稱")]
	public UILabel PlayerNameText;
	[Tooltip("玩家經驗值條")]
	public UISprite PlayerExpBar;
	[Tooltip("玩家等級")]
	public UILabel PlayerRankText;

	IPlayerService playerService;
	private bool canClick = true;

	void Start()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		playerService = dataModule.playerService;

		UpdateNickname();

		SetupText(PlayerRankText, playerService.Level.ToString());
		if(null != PlayerExpBar)
			PlayerExpBar.fillAmount = playerService.Exp / (float)playerService.GetPlayerExpMax(playerService.Level);
		if(null != PlayerIcon)
		{
			var path = playerService.playerIconName;
			GUIModule.SetTexture(PlayerIcon, path);
		}

		// Reads the static manager, so HomepageManager's Awake must have run before this.
		HomepageManager.manager.homepageView.SetVipNickName();
	}

	void Update()
	{

	}

	private void SetupText(UILabel iLabel, string iText)
	{
		if(null != iLabel)
			iLabel.text = iText;
	}

	public void UpdateNickname()
	{
		SetupText(PlayerNameText, playerService.Nickname);
	}

	public void OnClick()
	{
		if(CanClickCheck())
			HomepageManager.manager.homepageView.OnAccountInfoClick();
	}

	public void OnVIPClick()
	{
		if(CanClickCheck())
			TeldatiaModuleManager.guiModule.ChangeViewToVIP(updateVIP);
	}
	void updateVIP()
	{
		HomepageManager.manager.homepageView.UpdateHomeUI();
	}

	/// <summary>
	/// Returns true and locks clicks for half a second; calls made during the lock return false and
	/// do nothing.
	/// </summary>
	public bool CanClickCheck()
	{
		if(canClick)
		{
			canClick = false;
			StartCoroutine(DelayClick());
			return true;
		}
		else
			return false;
	}

	private IEnumerator DelayClick()
	{
		yield return new WaitForSeconds(.5f);
		canClick = true;
	}
}
