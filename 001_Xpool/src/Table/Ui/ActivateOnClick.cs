/*
 * On a pointer click, sets the serialized target object's active state to the configured value;
 * Awake logs an error if no target is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace XPool.Table.UI
{
    public class ActivateOnClick : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private GameObject _target;

        [SerializeField]
        private bool _setActive;

        private void Awake()
        {
            if (_target == null)
            {
                Debug.LogError($"Field 'Target' not initialized. Object name '{gameObject.name}'.");
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // With _setActive false, the click hides the target instead. The value is fixed, so
            // later clicks set the same state rather than toggling it.
            _target.SetActive(_setActive);
        }
    }
}
