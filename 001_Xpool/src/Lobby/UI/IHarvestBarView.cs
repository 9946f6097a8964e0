using System;

namespace XPool.Lobby.UI
{
    public interface IHarvestBarView
    {
        event Action CollectAction;
        bool IsTutorialActive { set; }
        bool IsAvailable { set; }
        long CoinsAmount { set; }
        TimeSpan TimeLeft { set; }

        void SetActive(bool isActive);
    }
}
