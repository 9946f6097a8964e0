/*
 * Loads a SpriteAtlas from Resources at a fixed path on the first sprite request and keeps it
 * cached for later requests. It also records every sprite it hands out. Unload destroys all of
 * those sprites and releases the atlas, so callers must not keep using sprites from this manager
 * after calling it.
 */
using System.Collections.Generic;
using XLog;
using UnityEngine;
using UnityEngine.U2D;

namespace XPool.Services
{
    public class AtlasManager : IAtlasManager
    {
        private static readonly XLog.Logger Logger = LogManager.Default.GetLogger("AtlasManager");

        private readonly string              _path;
        /// <summary>
        /// Every sprite returned by GetSprite, added once per call even when the same name is asked
        /// for twice; Unload destroys and clears them.
        /// </summary>
        private readonly List<Sprite>        _sprites;
        private          SpriteAtlas         _loadedAtlas;

        public AtlasManager(string path)
        {
            _path    = path;
            _sprites = new List<Sprite>();
        }

        public void Unload()
        {
            Logger.Debug($"Atlas {_path}. Unload atlas");

            foreach (var sprite in _sprites)
            {
                Object.Destroy(sprite);
            }

            _sprites.Clear();

            if (_loadedAtlas != null)
            {
                Resources.UnloadAsset(_loadedAtlas);
                Resources.UnloadUnusedAssets();
            }

            Logger.Debug($"Atlas {_path}. Atlas unloaded");
        }

        public Sprite GetSprite(string spriteName)
        {
            Logger.Debug($"Atlas {_path}. Sprite '{spriteName}' requested");

            var atlas = LoadAtlas();
            // Unity's bool conversion treats a missing or destroyed atlas as false, so a failed
            // load yields null instead of throwing.
            var sprite = atlas ? atlas.GetSprite(spriteName) : null;
            if (sprite != null)
            {
                _sprites.Add(sprite);
                Logger.Debug($"Atlas {_path}. Return sprite '{sprite.name}' with texture '{sprite.texture.name}'");
            }
            else
            {
                Logger.Debug($"Atlas {_path}. Sprite '{spriteName}' not found in atlas or atlas wasn't loaded");
            }

            return sprite;
        }

        private SpriteAtlas LoadAtlas()
        {
            if (_loadedAtlas != null)
            {
                return _loadedAtlas;
            }

            // A failed load leaves the field null, so the next request tries Resources.Load again.
            _loadedAtlas = Resources.Load<SpriteAtlas>(_path);

            if (_loadedAtlas)
            {
                Logger.Debug($"Atlas {_path}. Atlas was loaded");
            }
            else
            {
                Logger.Debug($"Atlas {_path}. Atlas not found");
            }

            return _loadedAtlas;
        }
    }
}
