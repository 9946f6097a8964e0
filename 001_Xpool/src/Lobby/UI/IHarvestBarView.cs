/*
 * Harvest bar fed by write-only availability, coin amount and remaining time, raising
 * CollectAction and exposing a tutorial hand pivot.
 */
using System;
using UnityEngine;

namespace XPool.Lobby.UI
{
    public interface IHarvestBarView
    {
        event Action CollectAction;
        bool IsTutorialActive { set; }
        bool IsAvailable { set; }
        long CoinsAmount { set; }
        TimeSpan TimeLeft { set; }
        Vector3 TutorialHandPivot { get; }

        void SetActive(bool isActive);
    }
}
