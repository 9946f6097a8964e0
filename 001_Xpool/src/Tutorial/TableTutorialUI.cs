/*
 * The table tutorial's overlay: a hand pointing at the cue to aim it, switched to one pointing at the
 * power slider for the shot. The power pointer follows the power slider's place on the screen.
 */
using UnityEngine;
using Xpool.Utils;

namespace XPool.Tutorial
{
    public class TableTutorialUI : MonoBehaviour, ITableTutorialUI
    {
        [SerializeField] private RectTransform _cuePowerTutorialArea;
        [SerializeField] private RectTransform _cuePointer;
        [SerializeField] private RectTransform _powerPointer;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
            _cuePointer.gameObject.SetActive(true);
            _powerPointer.gameObject.SetActive(false);
        }

        public void ShowCuePower()
        {
            _cuePointer.gameObject.SetActive(false);
            _powerPointer.gameObject.SetActive(true);
        }

        public void SetXPositionPowerPointer(float x)
        {
            _powerPointer.gameObject.SetXPosition(x);
        }

        public RectTransform GetCuePowerTutorialArea() => _cuePowerTutorialArea;

        public Vector3[] GetCuePointerPivots() => new[] { _cuePointer.position };

        public Vector3[] GetPowerPointerPivots() => new[] { _powerPointer.position };
    }
}
