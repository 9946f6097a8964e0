/*
 * The player's coins; every change is reported through Changed.
 */
using System;

namespace XPool
{
    public class Balance : IBalance
    {
        public uint Value { get; private set; }

        public event Action Changed;

        /// <summary>
        /// Every change goes through here, so Changed fires once per call of this, of AddMoney and
        /// of a successful TrySpentMoney, even when the value stays the same.
        /// </summary>
        public void SetMoney(uint value)
        {
            Value = value;
            Changed?.Invoke();
        }

        public void AddMoney(uint amount) => SetMoney(Value + amount);

        public bool TrySpentMoney(uint amount)
        {
            // A refused spend leaves Value untouched and raises no Changed.
            if (!HasEnoughMoney(amount))
            {
                return false;
            }

            SetMoney(Value - amount);
            return true;
        }

        public bool HasEnoughMoney(uint amount) => Value >= amount;
    }
}
