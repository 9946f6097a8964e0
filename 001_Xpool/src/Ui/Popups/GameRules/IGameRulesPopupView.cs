/*
 * View contract for a popup that shows game rules and reports its closing.
 */
using UnityEngine;

using XPool.GameData.StaticData.GameRules;
using XPool.UI;
using XPool.UI.Popups;

namespace XPool.UI.Popups.GameRules
{
    public interface IGameRulesPopupView : IView
    {
        event System.Action CloseAction;
        /// <summary>
        /// Write-only: the view is given the rules to show but cannot return them.
        /// </summary>
        GameRuleStaticData[] Rules { set; }
        void SetActive(bool isActive);
    }
}
