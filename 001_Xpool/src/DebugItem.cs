/*
 * One row of the debug overlay; the two setters write the name and value strings into the assigned
 * UI Text fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace XPool
{
    public class DebugItem : MonoBehaviour
    {
        [SerializeField] private Text _valueName;
        [SerializeField] private Text _value;

        public void SetValueName(string value)
        {
            _valueName.text = value;
        }

        public void SetValue(string value)
        {
            _value.text = value;
        }
    }
}
