/*
 * The tutorial's shade over the screen: it darkens everything but the holes cut under its masks'
 * parent, and takes the touches that fall on it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace XPool.Tutorial
{
    public class TutorialShadedArea : MonoBehaviour, ITutorialShadedArea, IPointerClickHandler
    {
        [SerializeField] private RectTransform _masksParent;

        public event Action Click;

        public void Toggle(bool isOn) => gameObject.SetActive(isOn);

        public RectTransform GetMasksParent() => _masksParent;

        public void OnPointerClick(PointerEventData eventData) => Click?.Invoke();
    }
}
