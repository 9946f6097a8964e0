/*
 * Shows a time value as text and can hide itself. RequireComponent makes Unity add a
 * ZenjectBinding.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    [RequireComponent(typeof(ZenjectBinding))]
    public class TimerView : MonoBehaviour, ITimerView
    {
        [SerializeField]
        private Text _text = null;

        public void SetTimer(float value)
        {
            // N0 rounds to a whole number with culture-specific group separators, so 12.6 shows as
            // "13 SEC".
            _text.text = $"{value:N0} SEC";
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
