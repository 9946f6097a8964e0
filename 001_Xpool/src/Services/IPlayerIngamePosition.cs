/*
 * Two shared flags: whether the player is in a game and whether the level finished.
 */
using UnityEngine;

namespace XPool.Services
{
    public interface IPlayerIngamePosition
    {
        bool Ingame { get; set; }
        bool LevelFinished { get; set; }
    }
}
