/*
 * Records that a trick has ended and forwards the outcome to one of two callbacks given at
 * construction; either callback may be null.
 */
using System;
using XPool.GameData.StaticData.Rules;

namespace XPool.Table
{
    public class TrickCompleteHandler
    {
        private readonly Action _trickCompleteSuccessfullyAction;
        private readonly Action<RuleType> _trickCompleteWithFailAction;
        
        /// <summary>
        /// Set by both completion methods and never cleared, so it stays true after either outcome
        /// and does not tell which one occurred.
        /// </summary>
        public bool IsCompleted { get; private set; }

        public TrickCompleteHandler(Action trickCompleteSuccessfullyAction, Action<RuleType> trickCompleteWithFailAction)
        {
            _trickCompleteSuccessfullyAction = trickCompleteSuccessfullyAction;
            _trickCompleteWithFailAction = trickCompleteWithFailAction;
        }

        public void CompleteTrickSuccessfully()
        {
            IsCompleted = true;
            _trickCompleteSuccessfullyAction?.Invoke();
        }
        /// <summary>
        /// Passes the failing rule type to the fail callback. IsCompleted is not checked, so
        /// repeated calls invoke the callbacks again.
        /// </summary>
        public void CompleteTrickWithFail(RuleType failReason)
        {
            IsCompleted = true;
            _trickCompleteWithFailAction?.Invoke(failReason);
        }
    }
}
