/*
 * Shows an avatar picked by name from a sprite atlas and re-raises the clicks of the required
 * Button as ButtonClicked.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Xpool.Table.Ui
{
    [RequireComponent(typeof(Button))]
    public class AvatarButtonView : MonoBehaviour
    {
        [SerializeField]
        private Image _avatarImage;

        [SerializeField]
        private SpriteAtlas _avatarsAtlas;

        private Button _button;
        
        public event Action ButtonClicked;

        public string AvatarId
        {
            // This property can only be set. The id is looked up as a sprite name in the atlas,
            // and a name with no matching sprite leaves the image with a null sprite.
            set => _avatarImage.sprite = _avatarsAtlas.GetSprite(value);
        }
        
        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() => ButtonClicked?.Invoke());
        }
    }
}
