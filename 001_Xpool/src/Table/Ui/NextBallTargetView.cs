/*
 * Shows the sprites for the balls to target next, one per image slot, and hides the slots that are
 * not used.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using UnityEngine.U2D;
    using UnityEngine.UI;

    public class NextBallTargetView : MonoBehaviour, INextBallTargetView
    {
        [SerializeField]
        private Image[] _images = null;

        [SerializeField]
        private SpriteAtlas _spriteAtlas = null;

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Ids beyond the number of images are ignored, and an empty call hides every slot. The
        /// sprite is looked up by the decimal id, so id 5 looks for "5".
        /// </summary>
        public void ShowBalls(params byte[] ids)
        {
            var count = ids.Length;
            for (var i = 0; i < _images.Length; i++)
            {
                if (i < count)
                {
                    _images[i].sprite = _spriteAtlas.GetSprite(ids[i].ToString());
                    _images[i].gameObject.SetActive(true);
                }
                else
                {
                    _images[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
