/*
 * Shows a boss level node on the districts map. One sprite feeds two avatar images. On top of the
 * base state handling, the first avatar is tinted by the level's state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI.DistrictsMap
{
    public class BossLevelView : LevelView
    {
        [SerializeField]
        private Image _bossAvatarImage;

        [SerializeField]
        private Image _currentBossAvatarImage;

        public Sprite BossSprite 
        { 
            set
            {
                // Both images take the same sprite, and SetNativeSize resizes each one to that
                // sprite's own pixel size instead of keeping its layout size.
                _bossAvatarImage.sprite = value;
                _currentBossAvatarImage.sprite = value;
                _bossAvatarImage.SetNativeSize();
                _currentBossAvatarImage.SetNativeSize();
            } 
        }

        public override void UpdateState(LevelState levelState)
        {
            // Base runs first so the stroke, connector and active level object are set before the
            // tint. Only _bossAvatarImage is tinted; _currentBossAvatarImage keeps its colour.
            base.UpdateState(levelState);

            switch (levelState)
            {
                case LevelState.Completed:
                    _bossAvatarImage.color = Color.grey;
                    break;
                case LevelState.Current:
                    _bossAvatarImage.color = Color.white;
                    break;
                case LevelState.Locked:
                    _bossAvatarImage.color = Color.black;
                    break;
            }
        }
    }
}
