/*
 * Returns sprites by name and can unload what it holds.
 */
using UnityEngine;

namespace XPool.Services
{
    public interface IAtlasManager
    {
        Sprite GetSprite(string spriteName);
        void Unload();
    }
}
