/*
 * Editor-creatable asset type for boss sprites, adding nothing to the shared configuration base.
 */
using XPool.UI;
using UnityEngine;

namespace XPool.Lobby.UI
{
    [CreateAssetMenu(
        fileName = nameof(BossViewConfiguration),
        menuName = "Configurations/Boss view configuration")]
    public class BossViewConfiguration : BaseViewConfiguration
    {
    }
}
