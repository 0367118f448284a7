/*
 * Lets the player choose, before auto-refining a treasure, which ability types to keep and which
 * level band (green through orange) or the max setting to keep. Every choice is stored straight in
 * the linked TreasureRefineWindow rather than in fields here. OpenByScene runs on each open: it
 * loads the current choices into the toggles, derives the five band ranges, greys out bands above
 * the allowed maximum and hooks the change handlers. The handlers then write each change back,
 * turning off the other bands and max when one band is picked. Confirm starts auto-refine through
 * the refine window and hides this window; close only asks it to update its auto-refine button.
 */
using UnityEngine;

public class SelectRetainRefineAbilityWindow : MonoBehaviour
{
	[SerializeField] private UIButton closeButton;
	[SerializeField] private UIToggle togglePhysicalAtk;
	[SerializeField] private UIToggle toggleMagicAtk;
	[SerializeField] private UIToggle togglePhysicalDef;
	[SerializeField] private UIToggle toggleMagicDef;
	[SerializeField] private UIToggle toggleCri;
	[SerializeField] private UIToggle toggleHit;
	[SerializeField] private UIToggle toggleDodge;
	[SerializeField] private UIToggle toggleHp;
	[SerializeField] private UIToggle toggleSpMax;
	[SerializeField] private UIToggle toggleResistant;
	[SerializeField] private UIToggle toggleMax;
	[SerializeField] private UIToggle toggleOrange;
	[SerializeField] private UIToggle togglePink;
	[SerializeField] private UIToggle togglePurple;
	[SerializeField] private UIToggle toggleBlue;
	[SerializeField] private UIToggle toggleGreen;
	[SerializeField] private UISprite toggleOrangeBG;
	[SerializeField] private UISprite togglePinkBG;
	[SerializeField] private UISprite togglePurpleBG;
	[SerializeField] private UISprite toggleBlueBG;
	[SerializeField] private UISprite toggleGreenBG;
	[SerializeField] private UILabel toggleOrangeName;
	[SerializeField] private UILabel togglePinkName;
	[SerializeField] private UILabel togglePurpleName;
	[SerializeField] private UILabel toggleBlueName;
	[SerializeField] private UILabel toggleGreenName;

	[SerializeField] private UIButton confirmButton;
	[SerializeField] private UILabel currentGemCount;

	[SerializeField] private TreasureRefineWindow treasureRefineWindow;

	/// <summary>
	/// Highest level allowed; a band can be picked only when its lower bound (its toggle's group)
	/// is at or below this. OpenByScene sets it before the bands are built.
	/// </summary>
	private int maxAbilityLv;

	void Start ()
	{
		// Add is used for the buttons because Start runs once; the toggle handlers are attached
		// with Set in OpenByScene, so reopening replaces them rather than stacking them.
		EventDelegate.Add (confirmButton.onClick, OnConfirmButtonClickedToDo);
		EventDelegate.Add (closeButton.onClick, OnCloseButtonClickedToDo);
	}

	/// <summary>
	/// Opens the window with the refine window's saved choices; curGemCount_ is only shown as text,
	/// and maxAbilityLv limits which bands can be picked.
	/// </summary>
	public void OpenByScene (Transform _parent, Vector3 _localPosition, int curGemCount_, int maxAbilityLv)
	{
		this.gameObject.SetActive (true);
		this.maxAbilityLv = maxAbilityLv;

		// The ability toggles are filled before their handlers are attached, so on the first open,
		// loading the saved state does not call back into SetRetainAbility.
		togglePhysicalAtk.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.physicalAtk);
		toggleMagicAtk.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.magicAtk);
		togglePhysicalDef.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.physicalDef);
		toggleMagicDef.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.magicDef);
		toggleCri.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.cri);
		toggleHit.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.hit);
		toggleDodge.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.dodge);
		toggleHp.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.pt);
		toggleSpMax.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.spMax);
		toggleResistant.value = treasureRefineWindow.GetRetainAbility ((int)TreasureAbilityType.resistance);

		// OnAbilityTypeToggle sends the toggle's group as the ability type, so each of these
		// toggles' group must equal the TreasureAbilityType value it is loaded from above.
		EventDelegate.Set (togglePhysicalAtk.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleMagicAtk.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (togglePhysicalDef.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleMagicDef.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleCri.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleHit.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleDodge.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleHp.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleSpMax.onChange, OnAbilityTypeToggle);
		EventDelegate.Set (toggleResistant.onChange, OnAbilityTypeToggle);

		// Splits levels 1–120 into six steps of 20 and uses the upper five as bands; each band
		// toggle's group holds its lower bound: green 21, blue 41, purple 61, pink 81, orange 101.
		var lvNum = 120;
		var lvStep = lvNum / 6;
		toggleGreen.group = lvStep * 1 + 1;
		toggleBlue.group = lvStep * 2 + 1;
		togglePurple.group = lvStep * 3 + 1;
		togglePink.group = lvStep * 4 + 1;
		toggleOrange.group = lvStep * 5 + 1;

		// Each band ends one below the next band's start, and orange ends at 120, giving green
		// 21–40, blue 41–60, purple 61–80, pink 81–100 and orange 101–120.
		SetRetainColorToggle (toggleGreen, toggleGreenBG, toggleGreenName, toggleGreen.group, toggleBlue.group - 1);
		SetRetainColorToggle (toggleBlue, toggleBlueBG, toggleBlueName, toggleBlue.group, togglePurple.group - 1);
		SetRetainColorToggle (togglePurple, togglePurpleBG, togglePurpleName, togglePurple.group, togglePink.group - 1);
		SetRetainColorToggle (togglePink, togglePinkBG, togglePinkName, togglePink.group, toggleOrange.group - 1);
		SetRetainColorToggle (toggleOrange, toggleOrangeBG, toggleOrangeName, toggleOrange.group, lvNum);

		EventDelegate.Set (toggleGreen.onChange, OnAbilityLevelToggle);
		EventDelegate.Set (toggleBlue.onChange, OnAbilityLevelToggle);
		EventDelegate.Set (togglePurple.onChange, OnAbilityLevelToggle);
		EventDelegate.Set (togglePink.onChange, OnAbilityLevelToggle);
		EventDelegate.Set (toggleOrange.onChange, OnAbilityLevelToggle);

		// The max toggle mirrors the refine window's retain-max flag; OnRetainMaxToggle keeps the
		// two in step.
		toggleMax.value = treasureRefineWindow.GetIsRetainMax ();
		EventDelegate.Set (toggleMax.onChange, OnRetainMaxToggle);

		currentGemCount.text = curGemCount_.ToString ();
	}

	/// <summary>
	/// Shows one band: it is enabled and white only when its lower bound is at or below
	/// maxAbilityLv, and it is on only when it is also enabled and the saved retain level falls
	/// within rangeMin_..rangeMax_. With maxAbilityLv 70 and a saved level of 50, green and purple
	/// are enabled but off, blue is enabled and on, and pink and orange are grey and disabled.
	/// </summary>
	private void SetRetainColorToggle (UIToggle toggle_, UISprite toggleBG_, UILabel toggleName_, int rangeMin_, int rangeMax_)
	{
		var curLv = treasureRefineWindow.GetRetainAbilityLevel ();
		var isOn = toggle_.group <= maxAbilityLv && curLv >= rangeMin_ && curLv <= rangeMax_;
		toggle_.value = isOn;
		toggleBG_.color = toggle_.group <= maxAbilityLv ? Color.white : Color.gray;
		toggleName_.color = toggle_.group <= maxAbilityLv ? Color.white : Color.gray;
		toggle_.enabled = toggle_.group <= maxAbilityLv;
	}

	/// <summary>
	/// Auto-refine uses the choices the toggles have already written to the refine window; nothing
	/// is gathered here.
	/// </summary>
	private void OnConfirmButtonClickedToDo ()
	{
		treasureRefineWindow.StartAutoRefine ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Closing keeps the choices already written but does not start auto-refine; the refine window
	/// only updates its auto-refine button name.
	/// </summary>
	private void OnCloseButtonClickedToDo ()
	{
		treasureRefineWindow.SwitchAutoRefineButtonName ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// UIToggle.current is the toggle whose change is being handled; its group identifies the
	/// ability type.
	/// </summary>
	private void OnAbilityTypeToggle ()
	{
		treasureRefineWindow.SetRetainAbility (UIToggle.current.group, UIToggle.current.value);
	}

	/// <summary>
	/// Handles the five band toggles. Turning a band on saves its lower bound as the retain level,
	/// switches the other bands off and clears max. Turning a band off saves level 0 and clears all
	/// bands and max. Picking blue, for example, saves 41.
	/// </summary>
	private void OnAbilityLevelToggle ()
	{
		if (UIToggle.current.value) {
			treasureRefineWindow.SetRetainAbilityLevel (UIToggle.current.group);
			// This handler is attached only to band toggles, so toggleMax is never
			// UIToggle.current here and max is always switched off.
			toggleOrange.value = toggleOrange == UIToggle.current;
			togglePink.value = togglePink == UIToggle.current;
			togglePurple.value = togglePurple == UIToggle.current;
			toggleBlue.value = toggleBlue == UIToggle.current;
			toggleGreen.value = toggleGreen == UIToggle.current;
			toggleMax.value = toggleMax == UIToggle.current;
			treasureRefineWindow.SetIsRetainMax (false);
		} else {
			treasureRefineWindow.SetRetainAbilityLevel (0);
			toggleOrange.value = false;
			togglePink.value = false;
			togglePurple.value = false;
			toggleBlue.value = false;
			toggleGreen.value = false;
			toggleMax.value = false;
			treasureRefineWindow.SetIsRetainMax (false);
		}
	}

	/// <summary>
	/// Only toggleMax uses this handler, so the equality checks always hold. Turning max on clears
	/// the bands but leaves the stored retain level as it was; turning it off resets the level to
	/// 0. The flag is then set from the toggle's final value.
	/// </summary>
	private void OnRetainMaxToggle ()
	{
		if (UIToggle.current.value) {
			toggleMax.value = toggleMax == UIToggle.current;
			if (toggleMax == UIToggle.current) {
				toggleOrange.value = false;
				togglePink.value = false;
				togglePurple.value = false;
				toggleBlue.value = false;
				toggleGreen.value = false;
			}
		} else {
			toggleMax.value = false;
			treasureRefineWindow.SetRetainAbilityLevel (0);
		}
		treasureRefineWindow.SetIsRetainMax (toggleMax.value);
	}
}
