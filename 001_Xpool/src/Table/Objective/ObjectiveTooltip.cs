/*
 * Shows one instantiated item under a content root and hides it after a configurable delay or on
 * any left mouse press. Visibility is tracked by _isShown and applied by activating the tooltip's
 * GameObject. Deactivating also stops the pending auto-hide coroutine. Shown and Hidden events let
 * other views react.
 */
using System;
using System.Collections;
using Infra.Core;
using UnityEngine;

namespace XPool.Table.Objective {
    public class ObjectiveTooltip : MonoBehaviour, IObjectiveTooltip, IUnityDisposable {
        [SerializeField] private Transform _contentRoot;
        [SerializeField, Range(0f, 10f)] private float _disappearTime;

        public event Action Shown;
        public event Action Hidden;
        private GameObject _item;
        private bool _isShown;

        public GameObject Item {
            set {
                // Replacing the item hides the tooltip and destroys the old item before storing
                // the new one.
                if (_item != null) {
                    DisableTooltip();
                    RemoveItem();
                }

                _item = value;
            }
            get => _item;
        }

        public void Show() {
            if (_item == null) {
                return;
            }

            // Re-showing first deactivates, which stops the old auto-hide timer, and then
            // reactivates below so the new timer starts.
            if (_isShown) {
                DisableTooltip();
            }

            _item.transform.SetParent(_contentRoot, false);
            if (!_isShown) {
                EnableTooltip();
            }

            // The coroutine needs the GameObject active, which EnableTooltip has just ensured.
            StartCoroutine(AutoHideRoutine(_disappearTime));
            Shown?.Invoke();
        }

        public void Hide() {
            DisableTooltip();
            Hidden?.Invoke();
        }

        public void SetTooltipXPositionTo(float x) {
            var position = transform.position;
            transform.position = new Vector3(x, position.y, position.z);
        }

        public void Dispose() {
            DisableTooltip();
            UnsubscribeEvents();
            RemoveItem();
        }

        private void Update() {
            // Any left press hides the tooltip, wherever it lands.
            if (Input.GetMouseButtonDown(0)) {
                Hide();
            }
        }

        private void RemoveItem() {
            Destroy(_item);
        }

        private IEnumerator AutoHideRoutine(float time) {
            yield return new WaitForSeconds(time);
            Hide();
        }

        private void EnableTooltip() {
            _isShown = true;
            gameObject.SetActive(_isShown);
        }

        private void DisableTooltip() {
            _isShown = false;
            StopAllCoroutines();
            gameObject.SetActive(_isShown);
        }

        private void UnsubscribeEvents() {
            // Dropping every subscriber releases the handlers added per objective by the panel
            // controller.
            Shown = null;
            Hidden = null;
        }
    }
}
