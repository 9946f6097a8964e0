/*
 * Serialized table assets: sprite atlases for the table and the balls, the objective view prefab,
 * and tooltip prefabs for objectives. GetObjectiveTooltipPrefab maps each rule type to its tooltip
 * prefab, and related rules share one prefab.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using XPool.GameData.StaticData.Rules;
using XPool.Table.Objective;

namespace XPool.Table
{
    [Serializable]
    public class TableSettings
    {
        [SerializeField, Header("Table's atlases:")]
        private SpriteAtlas _tableAtlas;
        
        [SerializeField]
        private SpriteAtlas _ballsAtlas;

        [SerializeField, Header("Table's prefabs:")]
        private ObjectiveView _objectiveViewPrefab;

        [Header("Objectives tooltip's prefabs:")]
        [SerializeField]
        private GameObject _sinkAllBallsTooltipPrefab;

        [SerializeField]
        private GameObject _sinkCertainBallTooltipPrefab;

        [SerializeField]
        private GameObject _sinkBallsInOrderTooltipPrefab;

        [SerializeField]
        private GameObject _avoidHittingTheBallTooltipPrefab;

        [SerializeField]
        private GameObject _blockedPocketsTooltipPrefab;

        public SpriteAtlas TabelAtlas => _tableAtlas;

        public SpriteAtlas BallsAtlas => _ballsAtlas;

        public ObjectiveView ObjectiveViewPrefab => _objectiveViewPrefab;

        /// <summary>
        /// Certain-ball and hit-ball rules share one prefab, the two sink-all rules share another,
        /// ordered and random-order rules share a third, and both blocked-pocket rules share a
        /// fourth. Any unlisted rule type returns null, so callers must handle a missing tooltip.
        /// </summary>
        public GameObject GetObjectiveTooltipPrefab(RuleType ruleType)
        {
            switch (ruleType)
            {
                case RuleType.SinkCertainBall:
                case RuleType.SinkAnyBallByHittingTheBall:
                    return _sinkCertainBallTooltipPrefab;
                case RuleType.SinkAllBallsInAttempts:
                case RuleType.SinkAllBallsInSec:
                    return _sinkAllBallsTooltipPrefab;

                case RuleType.SinkBallsInOrder:
                case RuleType.SinkBallsInRandomOder:
                    return _sinkBallsInOrderTooltipPrefab;

                case RuleType.AvoidHittingTheBall:
                    return _avoidHittingTheBallTooltipPrefab;

                case RuleType.BlockedPockets:
                case RuleType.RandomBlockedPockets:
                    return _blockedPocketsTooltipPrefab;

                default:
                    return null;
            }
        }
    }
}
