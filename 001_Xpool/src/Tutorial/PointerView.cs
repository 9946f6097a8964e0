/*
 * The tutorial hand: shown at a position to point the player at a control.
 */
using UnityEngine;

namespace XPool.Tutorial
{
    public class PointerView : MonoBehaviour, IPointerView
    {
        public MonoBehaviour GetBehaviour() => this;

        public void SetToPosition(Vector3 position) => transform.position = position;

        public void SetActive(bool isActive) => gameObject.SetActive(isActive);
    }
}
