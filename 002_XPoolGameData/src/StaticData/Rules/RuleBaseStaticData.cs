/*
 * Enums for rule types and consequences, plus the abstract base that every rule data class
 * extends, with equality keyed on the rule type.
 */
using System;

namespace XPool.GameData.StaticData.Rules
{
    [Serializable]
    public enum ConsequenceType
    {
        None,
        NegativeEvent,

        Canceled = byte.MaxValue,
    }

    [Serializable]
    public enum RuleType
    {
        BlockedPockets = 0,
        AvoidHittingTheBall,
        SinkAnyBallByHittingTheBall,
        SinkBallsInOrder,
        SinkBallsInRandomOder,
        SinkAllBallsInSec,
        SinkAllBallsInAttempts,
        SinkCertainBall,
        RandomBlockedPockets,
        CueBallSink,
        CueBallTrickFailSink,
        ComboTrickShot
    }

    [Serializable]
    public abstract class RuleBaseStaticData
    {
        public int Count;
        /// <summary>
        /// This property is get-only with no setter, so the base returns BlockedPockets (0) unless
        /// a subclass overrides it, and JSON reads cannot assign it.
        /// </summary>
        public virtual RuleType Id { get; }

        /// <summary>
        /// Two rules of the same type are equal even when Count or their other fields differ.
        /// </summary>
        public override bool Equals(object obj) => obj is RuleBaseStaticData && Id == ((RuleBaseStaticData) obj).Id;

        public override int GetHashCode() => 2108858624 + Id.GetHashCode();
    }
}
