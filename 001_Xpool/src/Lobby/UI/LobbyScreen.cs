/*
 * Lobby screen view whose only behaviour is showing or hiding its GameObject.
 */
using XPool.UI;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI
{
    public class LobbyScreen : MonoBehaviour, ILobbyScreen
    {

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
