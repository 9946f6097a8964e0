/*
 * Shows the shot count as plain integer text. Unity adds a ZenjectBinding to the object because of
 * RequireComponent.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    [RequireComponent(typeof(ZenjectBinding))]
    public class ShotCountView : MonoBehaviour, IShotCountView
    {
        [SerializeField]
        private Text _text = null;

        public void SetCount(int count)
        {
            SetText(count);
        }

        private void SetText(int count)
        {
            _text.text = count.ToString();
        }
    }
}
