/*
 * Models an actor's combat stats as Property objects. Each one pairs a base figure (hero) with an
 * accumulated percent modifier, and derives a cap (max) and a current value from them. Each Update
 * call adds to the percent, recomputes max and writes value through its setter, which caps the
 * write and reports the change to an optional callback. Subclasses override Update to change how
 * max is derived or, for HP/SP, to keep the current fill ratio instead of refilling.
 */
using System;
using UnityEngine;

/// <summary>
/// 類別可寫在外面沒關係，但內部資訊會變成Public
/// 可以讀寫
/// </summary>
public class ActorAttributes
{
    public class Property
    {
        protected Action<float> onChanged;   //如果有變動會通知

        protected float _percent;       //目前增減百分比
        protected float _value;         //實際數值 

        public Property(float hero, Action<float> onChanged = null)
            : this(hero, 0, onChanged)
        {
        }

        //增加isFirstLaunch 判斷是否第一次執行
        protected bool isFirstLaunch = true;
        /// <summary>
        /// Field initializers run before this body, so isFirstLaunch is still true when Update
        /// writes value here and the constructor's first write raises no callback; in subclasses
        /// the overridden Update is the one that runs from this call.
        /// </summary>
        public Property(float hero, float deltaPercent, Action<float> onChanged)
        {
            this.hero = hero;
            this.onChanged = onChanged;
            Update(deltaPercent);
        }

        /// <summary>
        /// Hp 或 SP 目前的數值
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                var previousValue = _value;
                // Writes are capped at max, so setting 300 on a property whose max is 220 stores
                // 220.
                _value = Mathf.Max(Mathf.Min(value, max));
                if (isFirstLaunch)
                {
                    isFirstLaunch = false;
                    return;
                }
                // The callback receives the change, not the new value: going from 80 to 100 passes
                // 20.
                if (onChanged != null) onChanged(_value - previousValue);
            }
        }
        /// <summary>
        /// 目前增減百分比
        /// </summary>
        public float percent { get { return _percent; } }

        /// <summary>
        /// Hp 或 SP 數值上限
        /// </summary>
        public float max { get; protected set; }
        /// <summary>
        /// 主角的數值上限
        /// SetState會藉此改變Hp 與 Sp 的數值上限
        /// </summary>
        public float hero { get; protected set; }

        /// <summary>
        /// 更新數值
        /// </summary>
        /// <param name="deltaPercent"></param>
        public virtual void Update(float deltaPercent)
        {
            _percent += deltaPercent;
            // Example: hero 200 after Update(10) then Update(-5) has percent 5 and max 210; value
            // is then reset to max.
            max = hero * ((100f + percent) / 100f);
            value = max;
        }
        /// <summary>
        /// Sets max and value with no cap, no callback and no change to percent.
        /// </summary>
        public virtual void SetDirectly(float max, float current)
        {
            this.max = max;
            _value = current;
        }
    }

    public class AtkSpeedProperty : Property
    {
        public AtkSpeedProperty(float hero, Action<float> onChanged = null)
            : base(hero, 0, onChanged)
        {

        }
        public override void Update(float deltaPercent)
        {
            _percent += deltaPercent;
            // The result falls as the percent rises: hero 2 gives 50 at percent 0 and 40 at
            // percent 25.
            max = 100 / (hero * ((100f + percent) / 100f));

            value = max;
        }
    }

    public class HpSpProperty : Property
    {
        public HpSpProperty(float hero, Action<float> onChanged = null)
            : base(hero, 0, onChanged)
        {

        }

        public override void Update(float deltaPercent)
        {
            _percent += deltaPercent;
            float valuePercent = value / max;
            // During construction value and max are both 0, so 0/0 is NaN and the ratio falls back
            // to 1, starting full.
            if (float.IsNaN(valuePercent)) valuePercent = 1;
            max = Mathf.RoundToInt(hero * ((100f + percent) / 100f));
            // Keeps the fill ratio across cap changes: value 100 of max 200 with Update(10) gives
            // max 220 and value 110.
            value = Mathf.RoundToInt(max * valuePercent);
        }
    }

    public class MoveSpeedProperty : Property
    {
        public MoveSpeedProperty(float hero, Action<float> onChanged = null)
            : base(hero, 0, onChanged)
        {

        }

        public override void Update(float deltaPercent)
        {
            _percent += deltaPercent;
            // 移動速度 轉換
            float parameterValue = ParameterData.Find(ParameterEnum.MOVE_SPEED_CONVERT);

            // Same scaling as the base class, then divided by the MOVE_SPEED_CONVERT parameter,
            // fetched on every Update.
            max = (hero * ((100f + percent) / 100f)) / parameterValue;

            value = max;
        }
    }

    // 攻擊力(物理)
    public Property physicalAtk;
    // 攻擊力(魔法)
    public Property magicAtk;
    // 防禦力(物理)
    public Property physicalDef;
    // 防禦力(魔法)
    public Property magicDef;
    // 暴擊
    public Property cri;
    // 攻速
    public Property atkSpeed;
    // 命中
    public Property hit;
    // 迴避
    public Property dodge;
    // 生命
    public Property hp;
    // 魔量
    public Property sp;
    // 移動速度
    public Property moveSpeed;
    // 抗性
    public Property resistant;
}
