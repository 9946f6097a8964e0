/*
 * One FAQ row: the entry's title goes into the number label and its description into the
 * description label, and the background image is switched on or off for striping.
 */
using UnityEngine;
using UnityEngine.UI;
using XPool.GameData.StaticData.FAQs;

namespace XPool.UI.Popups
{
    public class FAQView : MonoBehaviour
    {
        [SerializeField] private Text _descriptionLabel;
        [SerializeField] private Text _numberLabel;
        [SerializeField] private Image _backgroundImage;

        public void SetData(FAQStaticData staticData, int number, bool showbackground)
        {
            _descriptionLabel.text = staticData.Description;
            _numberLabel.text = staticData.Title;
            _backgroundImage.enabled = showbackground;
        }
    }
}
