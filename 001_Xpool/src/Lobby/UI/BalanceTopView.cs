/*
 * Unity view for the balance label. Both members are explicit interface implementations, so they
 * can be called only through an IBalanceTopView reference.
 */
namespace XPool.Lobby.UI
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.Serialization;
    using Xpool.Utils;

    [RequireComponent(typeof(Zenject.ZenjectBinding))]
    public class BalanceTopView : MonoBehaviour, IBalanceTopView
    {
        [SerializeField] private TMP_Text _balanceLabel;

        void IBalanceTopView.SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        void IBalanceTopView.SetBalance(long balance)
        {
            // The number is turned into text by the ToCommaSeparatedString extension before
            // display.
            _balanceLabel.text = balance.ToCommaSeparatedString();
        }
    }
}
