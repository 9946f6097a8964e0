/*
 * Abstract base for table objects that can be triggered with Interact and reverted with Undo.
 */
using UnityEngine;

namespace XPool.Table
{
    public abstract class InteractableTableObject : MonoBehaviour
    {
        public abstract void Interact();
        public abstract void Undo();
    }

}
