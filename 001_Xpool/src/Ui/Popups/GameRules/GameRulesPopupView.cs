/*
 * Displays the game rules in a scrollable list made of a fixed set of row views. The controller
 * assigns the rules array and toggles visibility through the explicit interface members. The close
 * action is connected straight to the close button's click listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using XPool.GameData.StaticData.GameRules;
using Button = UnityEngine.UI.Button;

namespace XPool.UI.Popups.GameRules {
    public class GameRulesPopupView : MonoBehaviour, IGameRulesPopupView, IView {
        [SerializeField]
        [FormerlySerializedAs("_closeButton")]
        private Button _closeButton;

        [FormerlySerializedAs("_rules")]
        [SerializeField]
        private List<GameRuleView> _rules;

        [SerializeField] private ScrollRect _scrollView;

        event Action IGameRulesPopupView.CloseAction {
            add { _closeButton.onClick.AddListener(value.Invoke); }
            // Unsubscribing clears every listener on the close button, not only the given handler.
            remove { _closeButton.onClick.RemoveAllListeners(); }
        }

        /// <summary>
        /// Rows are filled in order up to the number of rules and are numbered from 1. Odd indexes,
        /// which are rules 2, 4 and so on, get a background. Rows past the end of the array are
        /// hidden, and a null array hides every row.
        /// </summary>
        GameRuleStaticData[] IGameRulesPopupView.Rules {
            set {
                for (int i = 0; i < _rules.Count; i++) {
                    if (value != null && i < value.Length) {
                        _rules[i].SetData(value[i], i + 1, i % 2 != 0);
                        _rules[i].gameObject.SetActive(true);
                    } else {
                        _rules[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        void IGameRulesPopupView.SetActive(bool isActive) {
            // The scroll position is reset to the top on both showing and hiding, so a reopened
            // popup starts at the first rule.
            _scrollView.normalizedPosition = new Vector2(0, 1);
            gameObject.SetActive(isActive);
        }
    }
}
