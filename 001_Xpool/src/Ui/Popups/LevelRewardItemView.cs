/*
 * One reward row in the win popup, showing its amount.
 */
using Infra.Utils;
using TMPro;
using UnityEngine;

namespace XPool.UI.Popups
{
public class LevelRewardItemView : MonoBehaviour
{
    [SerializeField] private TMP_FormatedText _valueText;
    
    public long Value
    {
        set
        {
            // Zero or negative amounts show a centred dash placeholder instead of a number.
            if (value <= 0)
            {
                _valueText.SetText("    ---");
                _valueText.SetAlignment(TextAlignmentOptions.Center);
                return;
            }
            
            _valueText.SetFormatedText(value);
        }
    }
}
}
