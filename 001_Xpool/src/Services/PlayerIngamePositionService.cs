/*
 * Holds two flags about the player's in-game position; Initialize resets Ingame to false but
 * leaves LevelFinished unchanged.
 */
using System.Threading;
using Infra.Core;

namespace XPool.Services
{
    public class PlayerIngamePositionService : IService, IPlayerIngamePosition
    {
        public void Initialize(CancellationToken stopToken)
        {
            Ingame = false;
        }

        public bool Ingame { get; set; }
        public bool LevelFinished { get; set; }
    }
}
