/*
 * Finds the InteractableTableObject on this object or its children once, in Awake, and exposes it;
 * the property is null before Awake runs or when none is found.
 */
using UnityEngine;

namespace XPool.Table
{
    public class InteractableObjectProvider : MonoBehaviour
    {
        InteractableTableObject _tableObject;
        public InteractableTableObject InteractableObject => _tableObject;

        void Awake()
        {
            _tableObject = GetComponentInChildren<InteractableTableObject>();
        }
    }
}
