/*
 * Lobby energy widget fed by write-only properties, with an add-energy click event.
 */
using System;

namespace XPool.Lobby.UI.Energy
{
    public interface IEnergyView
    {
        event Action AddedEnergyClicked;
        int EnergyLeft { set; }
        int EnergyMax { set; }
        bool IsFull { set; }
        TimeSpan TimeLeft { set; }

        void SetActive(bool isActive);
    }
}
