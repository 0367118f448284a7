/*
 * Controls the full-screen overlay: a fading mask and two touch prompts, with clicks passed on to
 * StorySystem. Init hides all three, and OpenMask fades the mask from alpha 0 to 1 with HOTween,
 * then waits for the tween length so that a caller yielding on it resumes once the fade is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class StoryFullScreenManager : MonoBehaviour
{
	[SerializeField]	private UISprite		mask;
	[SerializeField]	private GameObject		touchToBattle;				// 點擊繼續前往戰鬥
	[SerializeField]	private GameObject		touchTheScreen;				// 點擊框繼續

	private	const float	MASK_FADE_IN_ANIM_LENGTH = 1f;			// 遮罩淡入時間

    public void Init()
    {
		mask.enabled = false;
		touchToBattle.SetActive(false);
		touchTheScreen.SetActive(false);
    }

	public IEnumerator OpenMask()
	{
		mask.enabled = true;
		mask.alpha = 0;
		Holoville.HOTween.HOTween.To(mask, MASK_FADE_IN_ANIM_LENGTH, new Holoville.HOTween.TweenParms().Prop("alpha", 1).Ease(Holoville.HOTween.EaseType.EaseInQuad));
		yield return new WaitForSeconds(MASK_FADE_IN_ANIM_LENGTH);
	}

	public void OpenTouchMessage(bool isTouchToBattle)
	{
		if (isTouchToBattle) touchToBattle.SetActive(true);
		else touchTheScreen.SetActive(true);
	}

	/// <summary>
	/// NGUI sends OnClick to this object when it is touched; the click is dropped with a warning
	/// while StorySystem.Inst is not set.
	/// </summary>
	private void OnClick()
	{
		if (StorySystem.Inst == null)
		{
			TeldatiaDebug.LogWarning("StoryFullScreenManager.OnClick()：StorySystem.Inst 尚未初始化完成！");
			return;
		}

		StorySystem.Inst.OnFullScreenClick();
	}
}
