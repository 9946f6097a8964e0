/*
 * Row in the objectives popup that shows the sprite of a special ball.
 */
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups.Objectives {
    public class SinkSpecialBallsObjectiveItem : MonoBehaviour {
        [SerializeField] private Image _iconImage;

        public void SetBallSprite(Sprite sprite) {
            _iconImage.sprite = sprite;
        }
    }
}
