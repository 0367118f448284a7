/*
 * Tracks one partner's fever gauge during battle. The constructor loads the gauge's limits and
 * rates from ParameterData. AddFever, SubBaseFever, SubFever, MaxFever and ResetltFirstFull all
 * write through SetFever, which clamps the value to 0..feverMax and sets firstFull only on the
 * call that raises the gauge to its maximum. GetFeverRate gives the fill ratio and
 * GetAddFeverValue the gain for one hit.
 */
using UnityEngine;
namespace Assets.Scripts.Battle.Model
{
    /// <summary>
    /// 集氣資料模型
    /// </summary>
    public class FeverModel
    {
        /// <summary>
        /// 狂戰值
        /// </summary>
        public float fever = 0;
        /// <summary>
        /// 狂戰最大值
        /// </summary>
        public int feverMax;
        /// <summary>
        /// 狂戰減少量
        /// </summary>
        protected int feverDecreasing = 0;
        /// <summary>
        /// 狂戰傷害加成率
        /// </summary>
        public float feverDamageRate = 0;

        /// <summary>
        /// 狂戰暴擊加成率
        /// </summary>
        public float feverCritRate = 0;

        /// <summary>
        /// 當前角色狂戰加成率
        /// </summary>
        public float feverAdd = 1;
        /// <summary>
        /// 狂戰狀態起始消耗量
        /// </summary>
        public float feverBaseCost;
        /// <summary>
        /// 狂戰
        /// </summary>
        public bool isFeverTime;
        public Packet.Partner partner;
        /// <summary>
        /// 之前的fever
        /// </summary>
        private float tempValue;
        /// <summary>
        /// Edge flag that is true only right after the SetFever call that raised the gauge to
        /// feverMax; any following SetFever call clears it.
        /// </summary>
        private bool firstFull;
        public FeverModel(Packet.Partner partner)
        {
            this.partner = partner;
            feverAdd = partner.detail.paraclete.atkRate;
            feverMax = (int)ParameterData.Find(ParameterEnum.FEVER_LAUNCH);
            // Per-second drain, truncated to an int: feverMax 100 and FEVER_TIMES 8 give 12.5,
            // which becomes 12, so a full gauge empties in about 8.3 seconds of SubFever calls.
            feverDecreasing = (int)(feverMax / ParameterData.Find(ParameterEnum.FEVER_TIMES));
            feverDamageRate = ParameterData.Find(ParameterEnum.FEVER_INFLUENCE_ATK) / 100f;
            feverCritRate = ParameterData.Find(ParameterEnum.FEVER_ADD_HIT_CRITAL) / 100f;
            feverBaseCost = ParameterData.Find(ParameterEnum.FEVER_LAUNCH_BASE_COST);

        }

        public bool GetFirstFull()
        {
            return firstFull;

        }

        /// <summary>
        /// 重設最後fever狀態
        /// </summary>
        public void ResetltFirstFull()
        {
            tempValue = 0;
            // SetFever first overwrites tempValue with the current fever, and the value does not
            // rise, so fever is unchanged and firstFull ends false.
            SetFever(fever);
        }
        public float GetAddFeverValue(bool isCri)
        {
            float feverGain = feverAdd;
            if (isCri)
            {
                // On a crit the gain is multiplied by feverCritRate: feverAdd 2 with feverCritRate
                // 1.5 gives 3.
                feverGain *= feverCritRate;
            }
            return feverGain;
        }
        /// <summary>
        /// 增加集氣值
        /// </summary>
        public void AddFever(float value)
        {
            SetFever(fever + value);
        }
        /// <summary>
        /// 啟動集氣時所扣除的量
        /// </summary>
        public void SubBaseFever()
        {
            SetFever(fever - feverBaseCost);
        }
        /// <summary>
        /// 集氣正常減少
        /// </summary>
        public void SubFever()
        {
            // Scaled by Time.deltaTime, so the drain per second stays at feverDecreasing when this
            // is called once per frame.
            SetFever(fever - (feverDecreasing * Time.deltaTime));
        }

        public void MaxFever()
        {
            SetFever(feverMax);
        }
        public void SetFever(float count)
        {
            tempValue = fever;
            fever = count;
            if (fever >= feverMax)
            {
                fever = feverMax;
            }
            if (fever <= 0)
            {
                fever = 0;
            }
            // Compared with the value before this call, so staying at the maximum, or being set to
            // it when already full, leaves firstFull false.
            if (fever > tempValue && fever >= feverMax)
            {
                firstFull = true;
            }
            else
            {
                firstFull = false;
            }
        }


        public float GetFeverRate()
        {
            return fever / feverMax;
        }
    }
}
