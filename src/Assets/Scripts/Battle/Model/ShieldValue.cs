/*
 * Tracks a shield that drains when hit and refills after a quiet period. AddValue clamps the value
 * into 0..maxShieldValue, restarts the recovery timer on any negative change, and records in
 * isCharge whether the value moved. Update, called by the owner each frame, advances the timer and
 * then adds recoverShieldValue.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    public class ShieldValue
    {
        public float currentShieldValue;
        public float maxShieldValue = 100;
        public float recoverShieldValue = 10;
        public float recoverTime = 3;
        public float tempTime;

        public bool isCharge;

        public ShieldValue()
        {
            // Starts full at the default max; a later change to maxShieldValue does not change
            // this starting value.
            currentShieldValue = maxShieldValue;
        }

        public void Update()
        {
            // Once tempTime passes recoverTime, the refill is added every frame until a negative
            // AddValue resets the timer; a recoverTime of 0 or less turns refill off. With
            // recoverTime 3, refilling starts after 3 s without damage.
            if (recoverTime > 0 && tempTime > recoverTime)
            {
                AddValue(recoverShieldValue);
            }
            else
            {
                tempTime += Time.deltaTime;
            }
        }

        public bool IsBreak()
        {
            // The exact comparison works because AddValue clamps any drop below zero to 0.
            return currentShieldValue == 0;
        }

        public float GetCurrentValue()
        {
            return currentShieldValue;
        }

        public bool IsFull()
        {
            return currentShieldValue >= maxShieldValue;
        }

        public float GetPercent()
        {
            // With maxShieldValue 0 the float division gives NaN or infinity rather than throwing.
            return currentShieldValue / maxShieldValue;
        }

        public void AddValue(float value)
        {
            float previousShieldValue = currentShieldValue;

            currentShieldValue += value;
            if (value < 0)
            {
                tempTime = 0;    
            }
            if (currentShieldValue < 0)
            {
                currentShieldValue = 0;
            }
            if (currentShieldValue > maxShieldValue)
            {
                currentShieldValue = maxShieldValue;
            }

            // isCharge is false when clamping leaves the value unchanged, as when adding to a full
            // shield.
            isCharge = previousShieldValue != currentShieldValue;
        }
    }
}
