/*
 * Avatar asset type that can also list its avatar ids from the sprite atlas.
 */
using System;
using System.Linq;
using XPool.UI;
using UnityEngine;

namespace XPool.Lobby.UI
{
    [CreateAssetMenu(
        fileName = nameof(ChooseAvatarViewConfiguration),
        menuName = "Configurations/Choose avatar view configuration")]
    public class ChooseAvatarViewConfiguration : BaseViewConfiguration
    {
        public string[] GetAvatarsId()
        {
            // The array is sized to the atlas's sprite count and then filled in place.
            var sprites = new Sprite[_sprites.spriteCount];
            _sprites.GetSprites(sprites);
            // Atlas copies carry a "(Clone)" suffix, which is stripped: "avatar_3(Clone)" becomes
            // "avatar_3". The ids are then sorted by string, so "a10" comes before "a2".
            return sprites.Select(x => x.name.Replace("(Clone)", ""))
                .OrderBy(x => x)
                .ToArray();
        }
    }
}
