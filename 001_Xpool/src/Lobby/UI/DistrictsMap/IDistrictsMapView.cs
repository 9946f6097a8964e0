/*
 * Lobby map of district views: districts are added and cleared, the map moves between them with
 * start and finish events, and level markers update instantly or animated.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace XPool.Lobby.UI.DistrictsMap
{
    /// <summary>
    /// Values are -1 and +1, so a direction cast to int gives a step sign.
    /// </summary>
    public enum MoveDirection
    {
        Left = -1,
        Right = 1
    }
    
    public interface IDistrictsMapView
    {
        Transform Transform { get; }
        int AddDistrict(DistrictView districtView);
        void ClearDistricts();
        event Action<int> StartMoveToDistrict;
        event Action<int> MovedToDistrict;
        void MoveToLevel(int globalLevelIndex);
        void UpdateLevel(int globalLevelIndex);
        /// <summary>
        /// Awaitable, so callers can sequence after the move; defaults to no cancellation and no
        /// force.
        /// </summary>
        Task MoveDistricts(MoveDirection direction, CancellationToken stopToken = default, bool isForce = false);
        bool IsScrollEnabled { set; }
        Task UpdateLevelAnimated(int prevGlobalLevelIndex, int finalGlobalLevelIndex, CancellationToken stopToken);
    }
}
