/*
 * Money balance held as uint, with set, add, spend-if-possible and affordability checks, raising
 * Changed.
 */
using System;

namespace XPool
{
    public interface IBalance
    {
        uint Value { get; }

        void SetMoney(uint value);
        void AddMoney(uint amount);
        bool TrySpentMoney(uint amount);
        bool HasEnoughMoney(uint amount);

        event Action Changed;
    }
}
