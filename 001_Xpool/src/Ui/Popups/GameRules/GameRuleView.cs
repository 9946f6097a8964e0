/*
 * A single row in the rules popup. It shows a rule's description, a caption such as "Rule 3:" for
 * number 3, and turns its background image on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using XPool.GameData.StaticData.GameRules;

namespace XPool.UI.Popups.GameRules {
    public class GameRuleView : MonoBehaviour {
        [SerializeField] private Text _descriptionLabel;
        [SerializeField] private Text _numberLabel;
        [SerializeField] private Image _backgroundImage;

        public void SetData(GameRuleStaticData staticData, int number, bool showbackground) {
            _descriptionLabel.text = staticData.Description;
            _numberLabel.text = "Rule " + number + ":";
            _backgroundImage.enabled = showbackground;
        }
    }
}
