/*
 * Boss portrait view. The avatar sprite comes from the configuration asset by id, while the name
 * and the two-line phrase go to Text fields through setters visible only via IBossView.
 */
namespace XPool.Lobby.UI
{
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public class BossView : MonoBehaviour, IBossView
    {
        [FormerlySerializedAs("_viewConfig"), SerializeField] private BossViewConfiguration _viewConfig;

        [FormerlySerializedAs("_speechTexts")]
        [SerializeField]
        private Text[] _speechTexts;

        [FormerlySerializedAs("_nameText")]
        [SerializeField]
        private Text _nameText;

        [FormerlySerializedAs("_avatarImage")]
        [SerializeField]
        private Image _avatarImage;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetAvatar(string avatarId)
        {
            _avatarImage.sprite = _viewConfig.GetSprite(avatarId);
            // SetNativeSize resizes the image to the new sprite's pixel dimensions.
            _avatarImage.SetNativeSize();
        }

        string IBossView.Phrase
        {
            set
            {
                // A null or empty phrase leaves both speech texts unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    // Lines are separated by '#', so "Hi#There" shows "Hi" and "There". The phrase
                    // needs at least one '#' and two speech slots, and text after a second '#' is
                    // not displayed.
                    string[] arrayPhrase = value.Split('#');
                    _speechTexts[0].text = arrayPhrase[0];
                    _speechTexts[1].text = arrayPhrase[1];
                }
            }
        }
        
        string IBossView.Name
        {
            set
            {
                _nameText.text = value;
            }
        }
    }
}
