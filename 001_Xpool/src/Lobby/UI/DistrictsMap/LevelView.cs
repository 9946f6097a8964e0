/*
 * Base view of one level node on the map, reading its inspector-set objects, sprites and colours
 * from a serializable LevelViewConfig. UpdateData names the GameObject after the level and applies
 * its state. UpdateState switches between the default and current level objects and, for Locked or
 * Completed, sets the stroke sprite and connector colour. Subclasses extend both methods and reuse
 * GetLevelColor for their own tints.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI.DistrictsMap
{
    /// <summary>
    /// Serializable so the grouped settings edit as one block inside the LevelView inspector.
    /// </summary>
    [Serializable]
    public class LevelViewConfig
    {
        [Header("Connectors objects:")]
        [SerializeField]
        public GameObject DefaultConnector;

        [SerializeField]
        public GameObject CurrentConnector;


        [SerializeField, Header("Levels objects:")]
        public GameObject DefaultLevel;

        [SerializeField]
        public GameObject CurrentLevel;


        [Header("Images:")]
        [SerializeField]
        public Image StrokeImage;

        [SerializeField]
        public Image ConnectorImage;


        [SerializeField, Header("Stroke sprites:")]
        public Sprite CompletedStrokeSprite;

        [SerializeField]
        public Sprite LockedStrokeSprite;


        [Header("State colors:")]
        [SerializeField]
        public Color CompletedLevelColor;

        [SerializeField]
        public Color LockedLevelColor;
    }

    [RequireComponent(typeof(RectTransform))]
    public class LevelView : MonoBehaviour
    {
        [SerializeField]
        private LevelViewConfig _config;
        /// <summary>
        /// Shows or hides both connector objects together. LevelsListView hides it on the last
        /// level of a list.
        /// </summary>
        public bool IsConnectorVisible
        {
            set
            {
                _config.DefaultConnector.SetActive(value);
                _config.CurrentConnector.SetActive(value);
            }
        }

        public virtual void UpdateData(LevelData levelData)
        {
            // The name carries the index, type and state so each node can be told apart in the
            // hierarchy.
            name = $"Level {levelData.Index} ({levelData.LevelType}: {levelData.LevelState})";
            UpdateState(levelData.LevelState);
        }

        public virtual void UpdateState(LevelState levelState)
        {
            switch (levelState)
            {
                case LevelState.Locked:
                    _config.StrokeImage.sprite = _config.LockedStrokeSprite;
                    _config.ConnectorImage.color = GetLevelColor(LevelState.Locked);

                    _config.CurrentLevel.SetActive(false);
                    _config.DefaultLevel.SetActive(true);
                    break;
                case LevelState.Completed:
                    _config.StrokeImage.sprite = _config.CompletedStrokeSprite;
                    _config.ConnectorImage.color = GetLevelColor(LevelState.Completed);

                    _config.CurrentLevel.SetActive(false);
                    _config.DefaultLevel.SetActive(true);
                    break;
                // Current leaves the stroke sprite and connector colour as the previous state set
                // them. Only the active level object changes.
                case LevelState.Current:
                    _config.CurrentLevel.SetActive(true);
                    _config.DefaultLevel.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Any state other than Locked or Completed, Current included, gives white.
        /// </summary>
        protected Color GetLevelColor(LevelState levelState)
        {
            switch (levelState)
            {
                case LevelState.Locked:
                    return _config.LockedLevelColor;

                case LevelState.Completed:
                    return _config.CompletedLevelColor;

                default:
                    return Color.white;
            }
        }
    }
}
