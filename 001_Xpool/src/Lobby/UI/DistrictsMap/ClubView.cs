/*
 * Club display on the districts map. Every state switch first resets to a baseline, with the club
 * image shown and the lock image, progress panel, owned badge and cash pile hidden. It then
 * applies only what differs for the new state. Initialize upper-cases the name and starts in the
 * locked state.
 */
namespace XPool.Lobby.UI.DistrictsMap
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ClubView : MonoBehaviour
    {
        [SerializeField] private Text _clubName;
        [SerializeField] private Image _clubImage;
        [SerializeField] private Image _lockedClubImage;
        [SerializeField] private GameObject _progressPanel;
        [SerializeField] private GameObject _ownedImage;
        [SerializeField] private GameObject _cashPile;

        public void Initialize(string districtName)
        {
            // ToUpper follows the current culture's casing rules.
            _clubName.text = districtName.ToUpper();
            SwitchState(ClubState.Locked);
        }

        public void SwitchState(ClubState clubState)
        {
            // Because the reset runs first, the result depends only on the new state. A value
            // outside the three cases leaves the baseline showing.
            ResetView();

            switch (clubState)
            {
                case ClubState.Unlocked:
                    SwitchToUnlockedState();
                    break;

                case ClubState.Owned:
                    SwitchToOwnedState();
                    break;

                case ClubState.Locked:
                    SwitchToLockedState();
                    break;
            }
        }
        
        public void SetClubSprite(Sprite sprite)
        {
            _clubImage.sprite = sprite;
            _clubImage.SetNativeSize();
        }

        private void SwitchToUnlockedState()
        {
            _progressPanel.SetActive(true);
            _clubImage.gameObject.SetActive(true);
            _lockedClubImage.gameObject.SetActive(false);
        }

        private void SwitchToOwnedState()
        {
            // Owned only adds the badge on top of the baseline, so the progress panel stays hidden
            // here.
            _ownedImage.SetActive(true);
        }

        private void SwitchToLockedState()
        {
            // Locked swaps the club image for the lock image and leaves the rest at baseline.
            _clubImage.gameObject.SetActive(false);
            _lockedClubImage.gameObject.SetActive(true);
        }

        private void ResetView()
        {
            _progressPanel.SetActive(false);

            _clubImage.gameObject.SetActive(true);
            _lockedClubImage.gameObject.SetActive(false);
            _ownedImage.SetActive(false);
            _cashPile.SetActive(false);
        }
    }
}
