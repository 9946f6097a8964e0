/*
 * Harvest bar showing a coin amount, a countdown, a claim button and a tutorial backdrop. All
 * state is set through write-only properties, and availability is handed to the animator rather
 * than toggled directly. The claim button is forwarded as CollectAction, wired once in Awake.
 */
namespace XPool.Lobby.UI
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Xpool.Utils;

    public class HarvestBarView : MonoBehaviour, IHarvestBarView
    {
        /// <summary>
        /// The hash is computed once, so setting IsAvailable does not look up the animator
        /// parameter by string each time.
        /// </summary>
        private static int IsAvailableHash = Animator.StringToHash("IsAvailable");
        
        public event Action CollectAction;
        
        [SerializeField] private TMP_Text _coinsAmount;
        [SerializeField] private TMP_Text _timerText;
        [SerializeField] private Button _claimButton;
        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _tutorialBack;
        
        public bool IsTutorialActive
        {
            set
            {
                _tutorialBack.SetActive(value);
            } 
        }
        
        public bool IsAvailable
        {
            set
            {
                _animator.SetBool(IsAvailableHash, value);
            }
        }
        
        public long CoinsAmount
        {
            set
            {
                _coinsAmount.text = value.ToShortenedString(6, "#,0");
            }
        }

        public TimeSpan TimeLeft
        {
            set
            {
                // hh shows only the hours part and days are dropped: 1 day 2 h displays as
                // "02:00:00".
                _timerText.text = value.ToString(@"hh\:mm\:ss");
            }
        }

        /// <summary>
        /// World position of the claim button's transform.
        /// </summary>
        public Vector3 TutorialHandPivot => _claimButton.transform.position;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void Awake()
        {
            // With no subscriber, a click does nothing.
            _claimButton.onClick.AddListener(() => CollectAction?.Invoke());
        }
    }
}
