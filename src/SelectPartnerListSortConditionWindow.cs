    /*
     * A sort-and-filter dialog for the partner list: the player picks at most one primary sort
     * key, one class filter and one element filter, and the result goes back through a callback.
     * OpenByScene seeds the three choice fields from the caller, refreshes the hints, keeps the
     * callback and opens the window. Each button handler toggles only its own group's field and
     * then calls UpdateSelectHint, which rebuilds every hint's visibility from the three fields
     * alone. Confirm passes the fields to the callback and then takes the same path as close,
     * which clears them to None before closing.
     */
    using System;
    using UnityEngine;

    /// <summary>
    /// Sort dialog with three independent groups: primary (level, star rank, power, get time),
    /// secondary class filter and third element filter.
    /// </summary>
    public class SelectPartnerListSortConditionWindow : FrontView
    {
        /// <summary>
        /// Each group holds at most one choice, so the hints within a group never show together.
        /// </summary>
        private PartnerService.PartnerListSortType primarySortType;
        /// <summary>
        /// After any class tap this holds Worrior, Shooting, Magic or None; before any tap it holds
        /// whatever OpenByScene was given.
        /// </summary>
        private PartnerService.PartnerListSortType secondarySortType;
        /// <summary>
        /// After any element tap this holds Earth, Water, Fire, Wind or None, set only by the four
        /// element handlers and by OpenByScene or close.
        /// </summary>
        private PartnerService.PartnerListSortType thirdSortType;

        [SerializeField] private UIButton closeButton;
        [SerializeField] private UIButton confirmButton;
        /// <summary>
        /// Buttons and hints are linked only through the enum comparisons in UpdateSelectHint, not
        /// through the inspector. Every field here must be assigned, since Start and
        /// UpdateSelectHint use them without null checks.
        /// </summary>
        [SerializeField] private UIButton lvSortButton;
        [SerializeField] private UIButton starRankSortButton;
        [SerializeField] private UIButton battlePowerSortButton;
        [SerializeField] private UIButton getTimeSortButton;
        [SerializeField] private GameObject lvSortHint;
        [SerializeField] private GameObject starRankSortHint;
        [SerializeField] private GameObject battlePowerSortHint;
        [SerializeField] private GameObject getTimeSortHint;

        /// <summary>
        /// The magician button and magicSortHint both map to the Magic value.
        /// </summary>
        [SerializeField] private UIButton worriorSortButton;
        [SerializeField] private UIButton shootingSortButton;
        [SerializeField] private UIButton magicianSortButton;
        [SerializeField] private GameObject worriorSortHint;
        [SerializeField] private GameObject shootingSortHint;
        [SerializeField] private GameObject magicSortHint;

        /// <summary>
        /// The element group feeds thirdSortType and behaves like the class group.
        /// </summary>
        [SerializeField] private UIButton earthSortButton;
        [SerializeField] private UIButton waterSortButton;
        [SerializeField] private UIButton fireSortButton;
        [SerializeField] private UIButton windSortButton;
        [SerializeField] private GameObject earthSortHint;
        [SerializeField] private GameObject waterSortHint;
        [SerializeField] private GameObject fireSortHint;
        [SerializeField] private GameObject windSortHint;

        /// <summary>
        /// This may be null. Confirm then skips the call but still closes. Close does not clear it,
        /// so it stays until the next OpenByScene replaces it.
        /// </summary>
        private Action<PartnerService.PartnerListSortType, PartnerService.PartnerListSortType, PartnerService.PartnerListSortType> confirmFunc;

        /// <summary>
        /// EventDelegate.Set replaces rather than adds, so running this again does not double the
        /// handlers.
        /// </summary>
        void Start()
        {
            // Each button gets exactly one handler. No group's state is shared with another
            // group's handlers.
            EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
            EventDelegate.Set(confirmButton.onClick, OnConfirmButtonClickedToDo);
            EventDelegate.Set(lvSortButton.onClick, OnLvSortButtonClickedToDo);
            EventDelegate.Set(starRankSortButton.onClick, OnStarRankSortButtonClickedToDo);
            EventDelegate.Set(battlePowerSortButton.onClick, OnBattlePowerSortButtonClickedToDo);
            EventDelegate.Set(getTimeSortButton.onClick, OnGetTimeSortButtonClickedToDo);
            EventDelegate.Set(worriorSortButton.onClick, OnWorriorSortButtonClickedToDo);
            EventDelegate.Set(shootingSortButton.onClick, OnShootingSortButtonClickedToDo);
            EventDelegate.Set(magicianSortButton.onClick, OnMagicSortButtonClickedToDo);
            EventDelegate.Set(earthSortButton.onClick, OnEarthSortButtonClickedToDo);
            EventDelegate.Set(waterSortButton.onClick, OnWaterSortButtonClickedToDo);
            EventDelegate.Set(fireSortButton.onClick, OnFireSortButtonClickedToDo);
            EventDelegate.Set(windSortButton.onClick, OnWindSortButtonClickedToDo);
        }

        /// <summary>
        /// The callback is stored after the hints are refreshed; confirm hands the three current
        /// choices to it.
        /// </summary>
        public void OpenByScene(PartnerService.PartnerListSortType primarySortType_,
          PartnerService.PartnerListSortType secondarySortType_,
          PartnerService.PartnerListSortType thirdSortType_,
          Action<PartnerService.PartnerListSortType,
          PartnerService.PartnerListSortType, PartnerService.PartnerListSortType> confirmFunc_)
        {
            // Values are stored without checks. A value from the wrong group, such as Fire passed
            // as the primary, is kept and passed back on confirm, but it lights no hint.
            primarySortType = primarySortType_;
            secondarySortType = secondarySortType_;
            thirdSortType = thirdSortType_;
            // The refresh must come after all three assignments. Called earlier, it would show the
            // choices left over from the last session.
            UpdateSelectHint();
            confirmFunc = confirmFunc_;
            Open();
        }

        /// <summary>
        /// Hints mirror the stored choices only. PartnerID and None light no hint, so the dialog
        /// then shows nothing picked.
        /// </summary>
        private void UpdateSelectHint()
        {
            // Each hint gets a boolean comparison, so a group shows one hint or none. For example,
            // primary = StarRank turns only starRankSortHint on and the other three off.
            lvSortHint.SetActive(primarySortType == PartnerService.PartnerListSortType.PartnerLv);
            starRankSortHint.SetActive(primarySortType == PartnerService.PartnerListSortType.StarRank);
            battlePowerSortHint.SetActive(primarySortType == PartnerService.PartnerListSortType.BattlePower);
            getTimeSortHint.SetActive(primarySortType == PartnerService.PartnerListSortType.GetTime);

            // The class hints compare only against secondarySortType, so a primary choice never
            // lights a class hint.
            worriorSortHint.SetActive(secondarySortType == PartnerService.PartnerListSortType.Worrior);
            shootingSortHint.SetActive(secondarySortType == PartnerService.PartnerListSortType.Shooting);
            magicSortHint.SetActive(secondarySortType == PartnerService.PartnerListSortType.Magic);

            // The element hints work the same way against thirdSortType.
            earthSortHint.SetActive(thirdSortType == PartnerService.PartnerListSortType.Earth);
            waterSortHint.SetActive(thirdSortType == PartnerService.PartnerListSortType.Water);
            fireSortHint.SetActive(thirdSortType == PartnerService.PartnerListSortType.Fire);
            windSortHint.SetActive(thirdSortType == PartnerService.PartnerListSortType.Wind);
        }

        /// <summary>
        /// Closing resets every choice to None, so cancelling never reports anything, and the next
        /// open starts from whatever the caller passes in.
        /// </summary>
        private void OnCloseButtonClickedToDo()
        {
            // All three fields go back to None, even though the primary handlers themselves never
            // produce None.
            primarySortType = PartnerService.PartnerListSortType.None;
            secondarySortType = PartnerService.PartnerListSortType.None;
            thirdSortType = PartnerService.PartnerListSortType.None;
            // Refreshing here turns every hint off while the window closes.
            UpdateSelectHint();
            OnClose();
        }

        /// <summary>
        /// The reset runs after the callback, so the caller gets the chosen values before they are
        /// cleared.
        /// </summary>
        private void OnConfirmButtonClickedToDo()
        {
            // The callback gets the three fields exactly as they stand, including a primary of
            // PartnerID when the player has deselected a key.
            if (confirmFunc != null)
                confirmFunc(primarySortType, secondarySortType, thirdSortType);

            // Sending confirm through the close handler means the reset and close steps run in the
            // same order as a cancel.
            OnCloseButtonClickedToDo();
        }

        /// <summary>
        /// A second tap on the active primary sort drops back to PartnerID rather than None, so the
        /// primary group never goes empty after a tap.
        /// </summary>
        private void OnLvSortButtonClickedToDo()
        {
            // For example, PartnerLv becomes PartnerID, and StarRank becomes PartnerLv. Picking a
            // new key replaces the old one directly without passing through PartnerID.
            if (primarySortType == PartnerService.PartnerListSortType.PartnerLv)
                primarySortType = PartnerService.PartnerListSortType.PartnerID;
            else
                primarySortType = PartnerService.PartnerListSortType.PartnerLv;

            UpdateSelectHint();
        }

        /// <summary>
        /// Same toggle as the level key. A tap while StarRank is active gives PartnerID, otherwise
        /// StarRank.
        /// </summary>
        private void OnStarRankSortButtonClickedToDo()
        {
            if (primarySortType == PartnerService.PartnerListSortType.StarRank)
                primarySortType = PartnerService.PartnerListSortType.PartnerID;
            else
                primarySortType = PartnerService.PartnerListSortType.StarRank;

            UpdateSelectHint();
        }

        /// <summary>
        /// Same toggle, for BattlePower.
        /// </summary>
        private void OnBattlePowerSortButtonClickedToDo()
        {
            if (primarySortType == PartnerService.PartnerListSortType.BattlePower)
                primarySortType = PartnerService.PartnerListSortType.PartnerID;
            else
                primarySortType = PartnerService.PartnerListSortType.BattlePower;

            UpdateSelectHint();
        }

        /// <summary>
        /// Same toggle, for GetTime.
        /// </summary>
        private void OnGetTimeSortButtonClickedToDo()
        {
            if (primarySortType == PartnerService.PartnerListSortType.GetTime)
                primarySortType = PartnerService.PartnerListSortType.PartnerID;
            else
                primarySortType = PartnerService.PartnerListSortType.GetTime;

            // Each handler refreshes right away, so the hints follow every tap without waiting for
            // confirm.
            UpdateSelectHint();
        }

        /// <summary>
        /// Class and element filters turn off to None on a second tap, unlike the primary sort.
        /// </summary>
        private void OnWorriorSortButtonClickedToDo()
        {
            // For example, Worrior becomes None, and Shooting or None becomes Worrior.
            if (secondarySortType == PartnerService.PartnerListSortType.Worrior)
                secondarySortType = PartnerService.PartnerListSortType.None;
            else
                secondarySortType = PartnerService.PartnerListSortType.Worrior;

            UpdateSelectHint();
        }

        private void OnShootingSortButtonClickedToDo()
        {
            // Same toggle, for Shooting; a second tap clears the class filter.
            if (secondarySortType == PartnerService.PartnerListSortType.Shooting)
                secondarySortType = PartnerService.PartnerListSortType.None;
            else
                secondarySortType = PartnerService.PartnerListSortType.Shooting;

            UpdateSelectHint();
        }

        private void OnMagicSortButtonClickedToDo()
        {
            // Same toggle, for Magic.
            if (secondarySortType == PartnerService.PartnerListSortType.Magic)
                secondarySortType = PartnerService.PartnerListSortType.None;
            else
                secondarySortType = PartnerService.PartnerListSortType.Magic;

            UpdateSelectHint();
        }

        private void OnEarthSortButtonClickedToDo()
        {
            // For example, Earth becomes None, and Water becomes Earth, which replaces the element
            // choice.
            if (thirdSortType == PartnerService.PartnerListSortType.Earth)
                thirdSortType = PartnerService.PartnerListSortType.None;
            else
                thirdSortType = PartnerService.PartnerListSortType.Earth;

            UpdateSelectHint();
        }

        private void OnWaterSortButtonClickedToDo()
        {
            // Same toggle, for Water.
            if (thirdSortType == PartnerService.PartnerListSortType.Water)
                thirdSortType = PartnerService.PartnerListSortType.None;
            else
                thirdSortType = PartnerService.PartnerListSortType.Water;

            UpdateSelectHint();
        }

        private void OnFireSortButtonClickedToDo()
        {
            // Same toggle, for Fire.
            if (thirdSortType == PartnerService.PartnerListSortType.Fire)
                thirdSortType = PartnerService.PartnerListSortType.None;
            else
                thirdSortType = PartnerService.PartnerListSortType.Fire;

            UpdateSelectHint();
        }

        private void OnWindSortButtonClickedToDo()
        {
            // Same toggle, for Wind. The other groups' fields stay untouched.
            if (thirdSortType == PartnerService.PartnerListSortType.Wind)
                thirdSortType = PartnerService.PartnerListSortType.None;
            else
                thirdSortType = PartnerService.PartnerListSortType.Wind;

            UpdateSelectHint();
        }
    }
