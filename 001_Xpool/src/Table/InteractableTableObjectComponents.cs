/*
 * Forwards Interact and Undo to the object found by the serialized provider, so callers need no
 * reference to the concrete table object.
 */
using UnityEngine;

namespace XPool.Table
{
    public class InteractableTableObjectComponents : MonoBehaviour
    {
        [SerializeField]
        InteractableObjectProvider _interactableObjectProvider;
        
        /// <summary>
        /// Relies on the provider's Awake having run; before that, InteractableObject is null.
        /// </summary>
        public void Interact()
        {
            _interactableObjectProvider.InteractableObject.Interact();
        }

        public void Undo()
        {
            _interactableObjectProvider.InteractableObject.Undo();
        }
    }
}
