/*
 * Shows an ordinary numbered level. Both labels show the level's Index, and after the base state
 * handling only the default label is recoloured through GetLevelColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI.DistrictsMap
{
    public class CommonLevelView : LevelView
    {
        [SerializeField]
        private Text _defaultLevelIndexText;

        [SerializeField]
        private Text _currentLevelIndexText;

        public override void UpdateData(LevelData levelData)
        {
            base.UpdateData(levelData);
            _defaultLevelIndexText.text = levelData.Index.ToString();
            _currentLevelIndexText.text = levelData.Index.ToString();
        }

        public override void UpdateState(LevelState levelState)
        {
            base.UpdateState(levelState);
            // The current-level label keeps its colour. For a Current state the default label
            // turns white.
            _defaultLevelIndexText.color = GetLevelColor(levelState);
        }
    }
}
