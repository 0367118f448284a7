/*
 * Drives the attack-versus-defence result screen. LoadVSCG puts each side's CG prefab under its
 * anchor, and SetName, SetPower, SetTeamMember and SetKillBonusPower fill in the labels and team
 * slots. ShowPvp then opens the panel and starts two coroutines. PlayCharLose waits for the VS
 * animator to reach "CharLose", plays the losing side's CG animation and sets the animator's
 * result parameter. ShowBonus counts the two power labels up to their bonus totals.
 * SetKillBonusPower has to run before ShowPvp, because ShowBonus reads the isShowBonus flag and
 * the two results that it stores. IsPvpOver lets callers poll for the animator's "End" state.
 */
using UnityEngine;
using System;
using System.Collections;
using Packet;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 攻防對戰畫面
    /// </summary>
    public class FightPvpView : BaseComponet
    {
        /// <summary>
        /// 動畫控制器
        /// </summary>
        public Animator aniVs;
        /// <summary>
        /// 總介面
        /// </summary>
        public GameObject panel;
        /// <summary>
        /// 攻擊方資訊
        /// </summary>
        public Transform transAtk;
        /// <summary>
        /// 防守方資訊
        /// </summary>
        public Transform transDef;
        /// <summary>
        /// 攻擊方名稱
        /// </summary>
        public UILabel labelAtkName;
        /// <summary>
        /// 防守方名稱
        /// </summary>
        public UILabel labelDefName;
        /// <summary>
        /// 攻擊方戰力値
        /// </summary>
        public UILabel labelAtkPower;
        /// <summary>
        /// 防守方戰力値
        /// </summary>
        public UILabel labelDefPower;
        /// <summary>
        /// 擊殺加成
        /// </summary>
        public GameObject killBonusPowerObject;
        /// <summary>
        /// 是否顯示擊殺加成資訊
        /// </summary>
        private bool isShowBonus;
        /// <summary>
        /// 我方結算
        /// </summary>
        private LeagueBattlePvpResultPower myResult;
        /// <summary>
        /// PK方結算
        /// </summary>
        private LeagueBattlePvpResultPower pkResult;
        /// <summary>
        /// 我方屬性加成
        /// </summary>
        public UILabel labelMyElementBonus;
        /// <summary>
        /// 我方風格加成
        /// </summary>
        public UILabel labelMyStyleKillerBonus;
        /// <summary>
        /// 我方浮動加成
        /// </summary>
        public UILabel labelMyFloatingBonus;

        /// <summary>
        /// PK方屬性加成
        /// </summary>
        public UILabel labelPkElementBonus;
        /// <summary>
        /// PK方風格加成
        /// </summary>
        public UILabel labelPkStyleKillerBonus;
        /// <summary>
        /// PK方浮動加成
        /// </summary>
        public UILabel labelPkFloatingBonus;

        /// <summary>
        /// 我方隊員表現出來
        /// </summary>
        public List<LeagueBattlePVPTeamMemberUI> myTeamMemberUIs = new List<LeagueBattlePVPTeamMemberUI>();
        /// <summary>
        /// PK隊員表現出來
        /// </summary>
        public List<LeagueBattlePVPTeamMemberUI> pkTeamMemberUIs = new List<LeagueBattlePVPTeamMemberUI>();
        /// <summary>
        /// 失敗
        /// </summary>
        public GameObject gbLose;
        /// <summary>
        /// 勝利
        /// </summary>
        public GameObject gbWin;
        /// <summary>
        /// 攻擊方對戰CG
        /// </summary>
        public GameObject gbAtkCG;
        /// <summary>
        /// 防守方對戰CG
        /// </summary>
        public GameObject gbDefCG;

        /// <summary>
        /// 特效物件
        /// </summary>
        private Coroutine effect;

        /// <summary>
        /// Removes the first child under each side's anchor, then loads the attack prefab and the
        /// defence prefab in turn, each load finishing before the next starts. Object.Destroy takes
        /// effect at the end of the frame, so the old child is still counted until then. When a
        /// prefab comes back null, the matching field is not reassigned, so PlayCharLose may find
        /// no CG to animate.
        /// </summary>
        public IEnumerator LoadVSCG(string atk, string def)
        {
            if (transAtk.childCount > 0)
            {
                Object.Destroy(transAtk.GetChild(0).gameObject);
            }
            if (transDef.childCount > 0)
            {
                Object.Destroy(transDef.GetChild(0).gameObject);
            }
            yield return StartCoroutine(
                TeldatiaModuleManager.assetModule.LoadAsset(atk, delegate(GameObject prefab)
                {
                    if (prefab == null) return;
                    gbAtkCG = CreateUtils.CreateByPrefab(prefab, transAtk.transform, true);
                }));
            yield return StartCoroutine(
                TeldatiaModuleManager.assetModule.LoadAsset(def, delegate(GameObject prefab)
                {
                    if (prefab == null) return;
                    gbDefCG = CreateUtils.CreateByPrefab(prefab, transDef.transform, true);
                }));
        }


        /// <summary>
        /// 設定名稱
        /// </summary>
        /// <param name="atkName">攻擊方</param>
        /// <param name="defName">防守方</param>
        public void SetName(string atkName, string defName)
        {
            // Appending string.Empty turns a null name into an empty string instead of handing
            // null to the label.
            labelAtkName.text = atkName + string.Empty;
            labelDefName.text = defName + string.Empty;
        }
        /// <summary>
        /// 設定戰力値
        /// </summary>
        /// <param name="atkPower">攻擊方</param>
        /// <param name="defPower">防守方</param>
        public void SetPower(int atkPower, int defPower)
        {
            // Adding string.Empty converts the number to plain decimal text, for example 12500
            // becomes "12500".
            labelAtkPower.text = atkPower + string.Empty;
            labelDefPower.text = defPower + string.Empty;
        }
        /// <summary>
        /// 设定杀死加成值
        /// </summary>
        /// <param name="isShow">是否显示</param>
        /// <param name="myResult">我那队的加成列表</param>
        /// <param name="pkResult">对方的加成列表</param>
        public void SetKillBonusPower(bool isShow,
                                      LeagueBattlePvpResultPower myResult,
                                      LeagueBattlePvpResultPower pkResult)
        {
            // The flag is stored even when it is false, so a later ShowBonus exits at once without
            // reading the results.
            isShowBonus = isShow;

            if (isShow == false)
            {
                killBonusPowerObject.SetActive(false);
                return;
            }

            // The results are kept only when the bonus is shown, and ShowBonus later adds to their
            // totalBasic in place.
            this.myResult = myResult;
            this.pkResult = pkResult;

            killBonusPowerObject.SetActive(true);

            // Formats one bonus value. Zero and positive values turn green and get a leading "+",
            // and negative values turn pink and keep their own minus sign. For example 15 shows
            // "+15", 0 shows "+0" and -8 shows "-8".
            Action<UILabel, int> showSingletonValue = (label, bonusValue) =>
            {
                label.text = string.Empty;
                if (bonusValue >= 0)
                {
                    label.color = new Color32(40, 255, 0, 255);
                    label.text += "+";
                }
                else
                {
                    label.color = new Color32(255, 86, 250, 255);
                }

                label.text += bonusValue;
            };

            showSingletonValue(labelMyElementBonus, myResult.elementBonus);
            showSingletonValue(labelMyStyleKillerBonus, myResult.styleKillerBonus);
            showSingletonValue(labelMyFloatingBonus, myResult.floatingBonus);

            showSingletonValue(labelPkElementBonus, pkResult.elementBonus);
            showSingletonValue(labelPkStyleKillerBonus, pkResult.styleKillerBonus);
            showSingletonValue(labelPkFloatingBonus, pkResult.floatingBonus);
        }
        /// <summary>
        /// 設定隊員
        /// </summary>
        /// <param name="myTeam">我方隊員</param>
        /// <param name="pkTeam">PK隊員</param>
        public void SetTeamMember(List<long> myTeam, List<long> pkTeam)
        {
            // Pads each list with -1 up to three entries. The caller's lists are changed in place.
            if (myTeam.Count < 3)
            {
                int count = 3 - myTeam.Count;
                for (int i = 0; i < count; ++i) myTeam.Add(-1);
            }
            if (pkTeam.Count < 3)
            {
                int count = 3 - pkTeam.Count;
                for (int i = 0; i < count; ++i) pkTeam.Add(-1);
            }
            // Entry 0 is skipped and entry i goes to UI slot i-1, so three entries fill slots 0
            // and 1. Each UI list needs at least Count-1 slots.
            for (int i = 1; i < myTeam.Count; ++i)
            {
                myTeamMemberUIs[i - 1].SetPartner(myTeam[i]);
            }
            for (int i = 1; i < pkTeam.Count; ++i)
            {
                pkTeamMemberUIs[i - 1].SetPartner(pkTeam[i]);
            }
        }
        /// <summary>
        /// 調整隊員顏色
        /// </summary>
        /// <param name="result">我方勝利</param>
        private void SetTeamMemberColor(bool result)
        {
            // Own-side slots get result and opponent slots get its negation, so the two sides
            // always get opposite tints.
            for (int i = 0; i < myTeamMemberUIs.Count; i++)
            {
                myTeamMemberUIs[i].SetPartnerColor(result);
            }
            for (int i = 0; i < pkTeamMemberUIs.Count; i++)
            {
                pkTeamMemberUIs[i].SetPartnerColor(!result);
            }
        }

        public void Update()
        {
        }

        /// <summary>
        /// 顯示攻防結果
        /// </summary>
        /// <param name="show"></param>
        /// <param name="result">勝負(true:攻方勝利 false:守方勝利)</param>
        public void ShowPvp(bool show, bool result)
        {
            // The result parameter is reset to 0 before the opening clip plays, so a 1 or 2 left
            // from an earlier showing is cleared. PlayCharLose sets it again later.
            if (show)
            {
                panel.SetActive(true);
                aniVs.SetInteger("result", 0);
                aniVs.Play("AnimaPVPopen");
                StartCoroutine(PlayCharLose(result));

                StartCoroutine(ShowBonus());

                SetTeamMemberColor(result);
            }
            else
            {
                // Hiding also turns off the win and lose objects, which the show branch does not
                // touch.
                panel.SetActive(false);
                gbWin.SetActive(false);
                gbLose.SetActive(false);
            }
        }
        /// <summary>
        /// 播放角色敗北動畫
        /// </summary>
        IEnumerator PlayCharLose(bool result)
        {
            // Checks layer 0 once per frame until it is in "CharLose". If the animator never gets
            // there, the coroutine keeps waiting.
            while (!aniVs.GetCurrentAnimatorStateInfo(0).IsName("CharLose"))
                yield return null;

            // Both CGs must exist for the CG animation to play. A true result animates the defence
            // CG and a false one animates the attack CG. The result parameter is set either way.
            if(gbAtkCG != null && gbDefCG != null)
            {
                Animator ani;
                if (result)
                    ani = gbDefCG.GetComponent<Animator>();
                else
                    ani = gbAtkCG.GetComponent<Animator>();

                ani.enabled = true;
                ani.Play("test");
            }
            // The parameter is written only after "CharLose" is reached: 1 when result is true and
            // 2 when it is false.
            if (result)
                aniVs.SetInteger("result", 1);
            else
                aniVs.SetInteger("result", 2);
        }

        /// <summary>
        /// 對戰是否結束
        /// </summary>
        /// <returns></returns>
        public bool IsPvpOver()
        {
            // Reflects only the state at the moment of the call, true while layer 0 is in "End".
            return aniVs.GetCurrentAnimatorStateInfo(0).IsName("End");
        }

        #region 血量恢復效果
        /// <summary>
        /// After one second, adds a tenth of each side's total bonus to its power label ten times,
        /// 0.05 s apart, then writes the exact final values. Integer division drops the remainder.
        /// For example, a basic of 1000 with a bonus of 37 steps by 3 up to 1030, and the final
        /// write shows 1037. A bonus of -25 steps by -2, because division truncates toward zero.
        /// </summary>
        IEnumerator ShowBonus()
        {
            if (isShowBonus == false) yield break;

            yield return new WaitForSeconds(1.0f);
            int myTotalBonus = myResult.elementBonus + myResult.styleKillerBonus + myResult.floatingBonus;
            int pkTotalBonus = pkResult.elementBonus + pkResult.styleKillerBonus + pkResult.floatingBonus;
            int myBonusAddRange = myTotalBonus / 10;
            int pkBonusAddRange = pkTotalBonus / 10;
            // The final powers are computed before the loop, because the loop raises totalBasic in
            // place.
            int myFinalPower = myResult.totalBasic + myTotalBonus;
            int pkFinalPower = pkResult.totalBasic + pkTotalBonus;
            for (int i = 0; i < 10; i++)
            {
                labelAtkPower.text = (myResult.totalBasic + myBonusAddRange).ToString();
                // Writes back into the stored result object. After a run, its totalBasic holds
                // basic plus ten steps, so a second run on the same objects starts from the raised
                // value.
                myResult.totalBasic += myBonusAddRange;
                labelDefPower.text = (pkResult.totalBasic + pkBonusAddRange).ToString();
                pkResult.totalBasic += pkBonusAddRange;

                yield return new WaitForSeconds(0.05f);
            }

            labelAtkPower.text = myFinalPower.ToString();
            labelDefPower.text = pkFinalPower.ToString();
        }
        #endregion
    }
}
