/*
 * Pointer exposing its MonoBehaviour, moved to positions and toggled.
 */
using UnityEngine;

namespace XPool.Tutorial
{
    public interface IPointerView
    {
        MonoBehaviour GetBehaviour();
        void SetToPosition(Vector3 position);
        void SetActive(bool isActive);
    }
}
