/*
 * Asset type for player avatar sprites; new assets default to the name PlayerViewConfiguration.
 */
using XPool.UI;
using UnityEngine;

namespace XPool.Lobby.UI
{
    [CreateAssetMenu(
        fileName = "PlayerViewConfiguration",
        menuName = "Configurations/Player view configuration")]
    public class PlayerAvatarViewConfiguration : BaseViewConfiguration
    {
    }
}
