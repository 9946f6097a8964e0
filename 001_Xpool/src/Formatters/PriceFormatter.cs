/*
 * Shortens a coin amount to at most one decimal place plus a K, M or B suffix, such as 1500
 * becoming "1.5K" and 5 staying "5".
 */
using System;
using UnityEngine;
using XPool;

namespace XPool.Formatters {
    public class PriceFormatter : IMoneyFormatter {

        public string From(uint value) {
            if (value == 0) {
                return "0";
            }
            
            int digits = Mathf.FloorToInt(Mathf.Log10(value));
            int level = digits / 3;
            // When rounding reaches 1000 at the current unit, the next unit is used. For example,
            // 999960 would round to "1000K", so it is shown as "1M" instead. The uint maximum
            // stays below 1000 at level 3, so the index never passes "B".
            if (System.Math.Round(value / Mathf.Pow(10, 3 * level), 1) >= 1000) {
                level++;
            }
            
            string[] levels = {"", "K", "M", "B"};
            return (System.Math.Round(value / Mathf.Pow(10, 3 * level), 1) + levels[level]);
        }
    }
}
