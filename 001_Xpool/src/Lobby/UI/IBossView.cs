/*
 * Boss card view set by name, phrase and avatar id.
 */
namespace XPool.Lobby.UI
{
    public interface IBossView
    {
        string Name { set; }
        string Phrase { set; }

        void SetAvatar(string avatarId);
        void SetActive(bool isActive);
    }
}
