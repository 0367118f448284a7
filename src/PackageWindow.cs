/*
 * Shows a reward package in a popup, filling pooled reward slots one by one. In double mode the
 * player can pay to double eligible rewards before confirming. The static openers reuse the live
 * instance kept in inst or fetch a new front view, then OpenByScene resets state, stores the
 * package and starts StartCreatePackage. The double toggle stays unclickable until CreateRewards
 * finishes and only unlocks if the package still has doubles left. Toggling animates each
 * doublable slot, and confirming with the toggle on asks for confirmation and sends a single
 * double-package request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Holoville.HOTween;

public class PackageWindow : RewardWindow {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so OpenByResources can tell whether the window
    /// already exists.
    /// </summary>
    private static PackageWindow inst;
    Packet.Package package;

    [SerializeField]
    UIPanel luckyEffect;
    [SerializeField]
    GameObject doubleGroup;
    [SerializeField]
    UILabel costAmountText;    
    [SerializeField]
    UILabel doubleCountText;
    [Tooltip("勾選加倍的元件")]
    [SerializeField]
    UIToggle checkToggle;
    [SerializeField]
    GameObject clickHint;
    RewardItemObject luckyShopCoinItemObject, luckyItemObject;
    bool isDoubleMode, isToggle, hasToggleInit;
    int maxDoubleCount;
    Action confirmEndFunc;
    bool isSendPacket;

    protected override void Awake() {
        inst = this;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        inst = null;
    }

    /// <summary>
    /// 開啟獎勵呼叫
    /// </summary>
    public static void OpenNoDoubleByResources(Packet.Package _package, Action _confirmEndFunc = null) {
        OpenByResources(_package, 0, false, _confirmEndFunc);
    }

    /// <summary>
    /// 開啟獎勵呼叫 (雙倍模式)
    /// </summary>
    public static void OpenDoubleByResources(Packet.Package _package, int _maxDoubleCount, Action _confirmEndFunc = null) {
        OpenByResources(_package, _maxDoubleCount, true, _confirmEndFunc);
    }

    static void OpenByResources(Packet.Package _package, int _maxDoubleCount, bool _isDoubleMode, Action _confirmEndFunc = null) {
        if (_package == null) {
            return;
        }

        //開啟 window
        if (inst == null) {
            // When no window exists, opening happens in this callback, after the front view has
            // been obtained, rather than right away.
            GetFrontView<PackageWindow>(packageWin => {
                packageWin.OpenByScene(_package, _maxDoubleCount, _isDoubleMode, _confirmEndFunc);
            });
        } else {
            inst.OpenByScene(_package, _maxDoubleCount, _isDoubleMode, _confirmEndFunc);
        }
    }

    void OpenByScene(Packet.Package _package, int _maxDoubleCount, bool _isDoubleMode, Action _confirmEndFunc) {
        Init(_maxDoubleCount, _isDoubleMode, _confirmEndFunc);
        GetPackageData(_package);
        if (_isDoubleMode) {
            SetDoubleCountText(package.doubleCount);
        }
        isSendPacket = false;
        Open();
        //設定獎勵位置
        SetRewardAnchor();

        StartCoroutine(StartCreatePackage());
    }

    /// <summary>
    /// Runs the parameterless Init reset before applying the double-mode settings.
    /// </summary>
    void Init(int _maxDoubleCount, bool _isDoubleMode, Action _confirmEndFunc) {
        Init();
        maxDoubleCount = _maxDoubleCount;
        confirmEndFunc = _confirmEndFunc;
        isDoubleMode = _isDoubleMode;
        doubleGroup.SetActive(_isDoubleMode);
        costAmountText.text = ParameterData.Find(ParameterEnum.DOUBLE_COST).ToString();
        // The toggle's collider stays off until the rewards are laid out, so the box can't be
        // checked while slots are still appearing.
        checkToggle.GetComponent<Collider>().enabled = false;
        luckyEffect.gameObject.SetActive(false);
        luckyShopCoinItemObject = null;
        luckyItemObject = null;
    }

    /// <summary>
    /// Shows the doubles left out of the maximum: with a maximum of 3 and doubleCount 1, the label
    /// reads "(2/3)".
    /// </summary>
    void SetDoubleCountText(int doubleCount) {
        doubleCountText.text = string.Format("({0}/{1})", maxDoubleCount - doubleCount, maxDoubleCount);
    }

    void GetPackageData(Packet.Package _package) {
        package = _package;
        GetAcquisitionData(_package);
    }

    IEnumerator StartCreatePackage() {
        if (package.IsLucky()) {
            luckyEffect.depth = panel.depth + 2;
            luckyEffect.gameObject.SetActive(true);
        }
        yield return StartCoroutine(CreateRewards());
        confirmButton.isEnabled = true;
        confirmButton.SetState(UIButtonColor.State.Normal, true);
        // Enables the toggle only while package.doubleCount is below maxDoubleCount; with both at
        // 3 it stays locked.
        checkToggle.GetComponent<Collider>().enabled = package.doubleCount < maxDoubleCount;
        yield break;
    }

    protected override IEnumerator CreateRewards() {
        if (itemList == null) {
            itemList = new List<RewardItemObject>();
        }
        // An empty package confirms straight away with the toggle treated as off, so no double
        // request is sent.
        if (totalItemCount <= 0) {
            isCreateFinish = true;
            isToggle = false;
            OnConfirmClick();
            yield break;
        }
        isCreateFinish = false;
        // Grows the pooled slot list by one per frame and never shrinks it. All slots are then
        // closed, so leftovers from a bigger package stay hidden.
        int addCount = totalItemCount - itemList.Count;
        if (addCount > 0) {
            while (addCount > 0) {
                itemList.Add(CreateUtils.CreateByPrefab<RewardItemObject>(originItemPrefab, rewardGrid.transform));
                addCount--;
                yield return null;
            }
        }
        
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].Close();
        }

        rewardGrid.gameObject.SetActive(true);
        rewardListPanel.depth = panel.depth + 1;
        ///生成獎勵物件
        for (int i = 0; i < itemPacks.Count; i++) {
            Coroutine luckyCoroutine = null;

            // Slots are filled by the same index as itemPacks, which OnToggle relies on to match
            // slots with rewards.
            if (itemPacks[i] is Packet.Pack) {
                Packet.Pack pack = (Packet.Pack)itemPacks[i];
                if (package.IsLucky()) {
                    if (pack.itemId.Equals(Constants.ItemId.SHOP_COIN) && luckyShopCoinItemObject == null) {
                        itemList[i].SetItem(pack.detail, pack.amount, true);
                    } else {
                        // A pack counts as the lucky one only if luckyPack contains it and its
                        // amount equals the luckyPack entry with the same id. That slot then plays
                        // a lucky count-up, which is awaited after the reveal delay.
                        bool isLuckyPack = package.luckyPack.Contains(pack)
                            && pack.amount.Equals(package.luckyPack.FirstOrDefault(x => x.id == pack.id).amount);
                        if (isLuckyPack) {
                            luckyItemObject = itemList[i];
                            itemList[i].SetItem(pack.detail, pack.amount, true);
                            luckyCoroutine = StartCoroutine(luckyItemObject.StartDynamicDouble(true, true, true));
                        } else {
                            itemList[i].SetItem(pack.detail, pack.amount, false);
                        }
                    }
                } else {
                    itemList[i].SetItem(pack.detail, pack.amount, false);
                }
            } else if (itemPacks[i] is Packet.Equipment) {
                itemList[i].SetEquipment((Packet.Equipment)itemPacks[i], false);
            } else if (itemPacks[i] is Packet.Treasure) {
                itemList[i].SetTreasure((Packet.Treasure)itemPacks[i],false);
            } else if (itemPacks[i] is Packet.HolyTreasure) {
                itemList[i].SetHolyTreasure((Packet.HolyTreasure)itemPacks[i], false);
            } else if (itemPacks[i] is Packet.ActivityBonus) {
                itemList[i].SetActivityBonus((Packet.ActivityBonus)itemPacks[i]);
            } else {
                TeldatiaDebug.LogWarning("RewardWindow.CreateItem()：未知的獎勵類型！");
            }

            rewardGrid.Reposition();
            TeldatiaModuleManager.audioMoule.PlaySE(ItemPrefabSound);

            //延遲生成
            if (showRewardDelayTime > 0) {
                //scrollView 換行移動
                if (i >= rewardGrid.maxPerLine && i % rewardGrid.maxPerLine == 0) {
                    // Scrolls to the end when a new row starts: with maxPerLine 5 this fires at i
                    // = 5, 10 and so on, never on the first row.
                    HOTween.To(scrollBar, showRewardDelayTime, new TweenParms().Prop("value", 1).Ease(EaseType.EaseOutQuad));
                }
                yield return new WaitForSeconds(showRewardDelayTime);
            }
            // Waiting on the lucky count-up keeps the next slot from appearing until the count-up
            // finishes.
            if (luckyCoroutine != null) {
                yield return luckyCoroutine;
            }

        }

        // Double mode needs the confirm button; otherwise a click hint is shown instead.
        clickHint.SetActive(!isDoubleMode);
        confirmButton.gameObject.SetActive(isDoubleMode);
        isCreateFinish = true;
        yield break;
    }

    /// <summary>
    /// 加倍
    /// </summary>
    /// <param name="_isToggle"></param>
    public void OnToggle(bool _isToggle) {
        isToggle = _isToggle;
        // The first call only marks the toggle as initialized and changes no slots.
        if (!hasToggleInit) {
            hasToggleInit = true;
            return;
        }

        // Checking the box without enough currency to pay DOUBLE_COST shows a message and unchecks
        // the box again, skipping the animation.
        if (isToggle && ParameterData.Find(ParameterEnum.DOUBLE_COST) > TeldatiaModuleManager.dataModule.bagService.itemEcoin.amount) {
            DataModule dm = TeldatiaModuleManager.dataModule;
            NewMessageWindow.BasicHaveDepth(dm.GetGameText("TRIALTOWER_ADD_DOUBLE"), dm.GetGameText("TRIALTOWER_COIN_NOT_ENOUGH"), FrontView.Priority.DepthTop);
            isToggle = !isToggle;
            checkToggle.value = isToggle;
            return;
        }
        // Previews the count that would remain after paying, using doubleCount plus one while
        // checked.
        SetDoubleCountText(isToggle ? package.doubleCount + 1 : package.doubleCount);

        for (int i = 0; i < itemPacks.Count; i++) {
            if (CanDoubleCheck(itemPacks[i])) {
                StartCoroutine(itemList[i].StartDynamicDouble(isToggle));
            }
        }
    }

    /// <summary>
    /// 點擊背景觸發的關閉事件 (雙倍模式不能點背景關閉)
    /// </summary>
    protected override void OtherEventOnClickMask() {
        // In double mode the window can only close through the confirm button.
        if (!isDoubleMode) {
            base.OtherEventOnClickMask();
        }
    }

    /// <summary>
    /// 雙倍確認
    /// 
    /// </summary>
    public override void OnConfirmClick() {
        // Blocks a second confirmation while a double request is in flight.
        if (isSendPacket) {
            return;
        }
        Action endFunc = () => {
            if (confirmEndFunc != null) {
                confirmEndFunc();
            }
            OnConfirm();
        };

        if (isToggle) {
            // On failure the flag is cleared so the player can confirm again. On success the
            // caller's callback runs before the window's own confirm.
            Action<bool> getDoubleRewardRes = (isSuccess) => {
                if (isSuccess) {
                    endFunc();
                } else {
                    isSendPacket = false;
                }
            };
            // Checked again here so repeated dialog confirms send only one request.
            Action confirmEvent = () => {
                //包delegate
                if (isSendPacket) {
                    return;
                }
                isSendPacket = true;
                TeldatiaModuleManager.dataModule.bagService.GetDoublePackage(new List<Packet.Package> { package }, getDoubleRewardRes);
            };
            NewMessageWindow.BasicHaveDepth(TeldatiaModuleManager.dataModule.GetGameText("GET_DOUBLE_REWARD_CHECK_WINDOW_TITLE"),
                string.Format(TeldatiaModuleManager.dataModule.GetGameText("GET_DOUBLE_REWARD_CHECK_WINDOW_MESSAGE"), TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.SHOP_COIN).name), FrontView.Priority.Depth2000, true, confirmEvent);
        } else {
            endFunc();
        }
    }

    /// <summary>
    /// Only Packet.Pack rewards can be doubled, and then only if the pack itself allows it.
    /// </summary>
    bool CanDoubleCheck(object reward) {
        if (!(reward is Packet.Pack)) {
            return false;
        }
        Packet.Pack pack = (Packet.Pack)reward;
        return pack.CanDoubleCheck();
    }
}
