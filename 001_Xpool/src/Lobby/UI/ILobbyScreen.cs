/*
 * Lobby screen that can only be shown or hidden.
 */
namespace XPool.Lobby.UI
{
    public interface ILobbyScreen
    {
        void SetActive(bool isActive);
    }
}
