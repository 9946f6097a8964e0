/*
 * Shows the player's avatar by id and toggles visibility.
 */
namespace XPool.Lobby.UI
{
    public interface IPlayerAvatarView
    {
        void SetAvatar(string avatarId);
        void SetActive(bool isActive);
    }
}
