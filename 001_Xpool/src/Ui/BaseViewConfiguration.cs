/*
 * ScriptableObject asset that hands out sprites from a serialized sprite atlas by name, throwing
 * InvalidOperationException instead of returning null for an unknown name.
 */
using UnityEngine;
using UnityEngine.U2D;

namespace XPool.UI
{
    public class BaseViewConfiguration : ScriptableObject
    {
        [SerializeField] protected SpriteAtlas _sprites;

        public Sprite GetSprite(string name)
        {
            var sprite = _sprites.GetSprite(name);
            if (sprite == null)
            {
                throw new System.InvalidOperationException($"Unable to get the sprite with name: {name}. Check if it name is correct.");
            }

            return sprite;
        }
    }
}
