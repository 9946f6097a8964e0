/*
 * Player avatar view: the sprite is looked up by id in the configuration asset, and the image is
 * resized to the sprite.
 */
namespace XPool.Lobby.UI
{
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public class PlayerAvatarView : MonoBehaviour, IPlayerAvatarView
    {
        [FormerlySerializedAs("_playerViewConfig")] [SerializeField]
        private PlayerAvatarViewConfiguration _config;

        [FormerlySerializedAs("_playerAvatar")]
        [SerializeField]
        private Image _avatarImage;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetAvatar(string avatarId)
        {
            _avatarImage.sprite = _config.GetSprite(avatarId);
            // SetNativeSize resizes the image to the new sprite's pixel dimensions.
            _avatarImage.SetNativeSize();
        }
    }
}
