/*
 * Adapts the battle report screen to an AngelEye boss result packet, which is passed in as the
 * view parameter. OnStart runs the report in order: clear text, then stars or the completion
 * effect, then money, player exp and partner exp, and last the reward items, with waits between
 * steps. Which stars light comes from the three lowest bits of the packet's rank. Money shows zero
 * with its top hidden, and both exp amounts are zero. The again button does nothing, and the next
 * button syncs partners and then returns to the AngelEye view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class AngelEyeBossBattleReportView : BattleReportView 
{
    /// <summary>
    /// Assigned in OnStart from the view parameter; TotalRank, the rewards and the three-star
    /// treasure all read from it.
    /// </summary>
    AngelEyeBossBattleResultPacketRes bossBattleResultPacketRes;

    protected override System.Collections.BitArray TotalRank
    {
        get
        {
            // Computed once, then cached in _totalRank.
            if (_totalRank == null)
            {
                var rank = bossBattleResultPacketRes.rank;
                // On little-endian platforms bit 0 is the lowest bit of rank; e.g. rank 5 (binary
                // 101) lights the first and third stars.
                System.Collections.BitArray rankBits = new BitArray(BitConverter.GetBytes(rank));
                bool[] starLit = new bool[] { rankBits[0], rankBits[1], rankBits[2] };
                _totalRank = new System.Collections.BitArray(starLit);
            }
            return _totalRank;
        }
    }

    public override IEnumerator Initialize(object param)
    {
        // The base setup finishes first, then OnStart is started without waiting, so Initialize
        // returns before the report sequence ends.
        yield return StartCoroutine(base.Initialize(param));
        StartCoroutine(OnStart(param));
    }

    protected override IEnumerator OnStart(object param)
    {
        ViewManager.RemoveCurrentRecord();
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_clear", false);
        report = true;

        bossBattleResultPacketRes = (AngelEyeBossBattleResultPacketRes)param;//exp寶物獎勵

        // Waits one frame before the mask is shown and the default state is set.
        yield return null;
        if (Mask != null)
        {
            Mask.SetActive(true);//BossBeast
        }

        //初始化
        battleService = TeldatiaModuleManager.dataModule.battleService;
        DefaultState();

        // Merges the reward from battleService.mBattleResultPacketRes, not from the boss packet.
        TeldatiaModuleManager.dataModule.missionService.MergeBattleResultPacketResReward(dataModule.battleService.mBattleResultPacketRes); //戰鬥染料獎勵

        yield return new WaitForSeconds(0.1f);
        LoadingAnimation.Close();
        yield return new WaitForSeconds(0.5f);

        ShowClearTest();
        
        yield return new WaitForSeconds(0.5f);

        //星等判斷
        yield return StartCoroutine(ShowThreeStarOrComplete());

        //設置錢
        ShowRankEffectMoney();//更換為專屬介面顯示
        //exp獎勵
        ShowAddPlayerExp();
        // In this class AddPlayerExpShow only reveals Record01 and returns at once.
        yield return StartCoroutine(AddPlayerExpShow());

        //add partner exp
        PlayAnimationAndAddPartnerExp();
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(WaitAddPartnerExp());

        AfterLevelUp();
    }

    protected override void SetRewardMoney()
    {
        if (RewardMoneyTop != null)
        {
            RewardMoneyTop.SetActive(false);//在天眼boss上不顯示（錢以及Top都是）
        }
        if (RewardMoney != null)
        {
            SetupNumbers(RewardMoney, 0); //顯示錢為0
        }
    }

    protected override IEnumerator AddPlayerExpShow()
    {
        if (Record01 != null)
        {
            Record01.SetActive(true);
        }
        yield break;   
    }

    //將星星數目顯示出來
    protected override IEnumerator ShowStar()
    {
        StarsParentObject.SetActive(true);
        // Unlit bits are skipped with no delay; each lit star plays its own sound and appears, and
        // its dark counterpart is hidden 0.2 s later.
        for (int i = 0; i < TotalRank.Count; ++i)
        {
            if (TotalRank[i])
            {
                switch (i)
                {
                    case 0:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_1");
                        break;
                    case 1:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_2");
                        break;
                    case 2:
                        TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_3");
                        break;
                }

                Stars[i].gameObject.SetActive(true);

                yield return new WaitForSeconds(.2f);

                DarkStars[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OpenRewardWindow(Action confirmFunc)
    {
        PackageWindow.OpenNoDoubleByResources(bossBattleResultPacketRes.rewards, confirmFunc);
    }

    protected override int GetPlayerAddExp()
    {
        // Player and partner both gain zero exp in this battle type.
        return 0;
    }

    protected override int GetPartnerAddExp()
    {
        return 0;
    }

    protected override void ShowButton()
    {
        TeldatiaModuleManager.audioMoule.SetBGMVolume(1);
        if (NextButton != null)
        {
            NextButton.gameObject.SetActive(true);
        }

        if (StarButtonNormal != null)
        {
            StarButtonNormal.GetComponent<Collider>().enabled = true;
        }
    }

    public override void OnClickAgainButton()
    {
        
    }

    /// <summary>
    /// Guards against repeated presses; nothing in this class resets it.
    /// </summary>
    private bool isClickNext = false;
    public override void OnClickNextButton()
    {
        if (isClickNext)
            return;
        isClickNext = true;

        //更改繼續擊殺天眼BOSS的流程

        TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
        // Given to GetNewBattleHelper; it stops the music, drops the view record and opens the
        // AngelEye view.
        Action newBtnAction = () =>
        {
            TeldatiaModuleManager.audioMoule.StopBGM();
            ViewManager.RemoveCurrentRecord();
            TeldatiaModuleManager.guiModule.ChangeViewToAngelEye();
        };

        GetNewBattleHelper(newBtnAction);
    }

    protected override IEnumerator ShowThreeStarOrComplete()
    {
        // Stars show only when the mission data allows it; otherwise the completion effect plays.
        if (ExtMissionData.IsShowStar(battleService.mMissionData))
        {
            StarBGObject.SetActive(true);
            yield return StartCoroutine(ShowStar());

            // The treasure is shown only if it has at least one pack, equipment or treasure, and
            // clear appears half a second after it.
            if (bossBattleResultPacketRes.threeStartTreasure.packs.Count <= 0 && bossBattleResultPacketRes.threeStartTreasure.equipments.Count <= 0 && bossBattleResultPacketRes.threeStartTreasure.treasures.Count <= 0)
            {
                TeldatiaDebug.Log("沒有寶箱");
            }
            else
            {
                ShowThreeStarTreasure(bossBattleResultPacketRes.threeStartTreasure);
                yield return new WaitForSeconds(.5f);
                clear.SetActive(true);
            }
        }
        else
        {
            yield return StartCoroutine(ShowCompleteEffect());
        }
    }

    protected override void AfterLevelUp()
    {
        // Last step of OnStart: lists the packet's rewards and hides the mask that was shown at
        // the start.
        ShowRewardItems(bossBattleResultPacketRes.rewards);
        if (Mask != null)
        {
            Mask.SetActive(false);//BossBeast
        }
    }
}
