/*
 * Plays combo animations, each with an optional delay defaulting to 0, and announces when one
 * begins; no-miss also takes a count.
 */
using System;
using Infra.Core;

namespace XPool.Table.UI
{
    public interface IComboView : IUnityDisposable
    {
        void PlayThroughBallAnimation(float delay = 0);
        void PlayThroughWallAnimation(float delay = 0);
        void PlayMultiBallAnimation(float delay = 0);
        void PlayNoMissAnimation(int timesCount, float delay = 0);
        
        event Action BeginAnimation;
    }
}
