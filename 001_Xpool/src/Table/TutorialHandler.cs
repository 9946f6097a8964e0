/*
 * Shows the table tutorial's steps, which alternate: aim the cue at the ball, then shoot. The shooting
 * step shows the power pointer and asks for the tutorial's shot power; each step hides when it is done.
 * The hand moves through the shown step's pivots, one after another, over and over.
 */
using System.Collections;
using UnityEngine;
using XPool.Table.Handler;
using XPool.Table.UI;
using XPool.Tutorial;

namespace XPool.Table
{
    public class TutorialHandler : ISystemHandler
    {
        private const float PivotSeconds = 0.5f;

        private readonly ITableTutorialUI _tutorialUi;
        private readonly IPointerView _pointerView;
        private readonly IPowerView _powerView;
        private readonly InputSettings _inputSettings;
        private bool _isPowerStep;
        private Coroutine _pointing;

        public TutorialHandler(ITableTutorialUI tutorialUi, IPointerView pointerView, IPowerView powerView,
            InputSettings inputSettings)
        {
            _tutorialUi = tutorialUi;
            _pointerView = pointerView;
            _powerView = powerView;
            _inputSettings = inputSettings;
        }

        public void ActivateTutorialStep()
        {
            _tutorialUi.SetActive(true);
            if (_isPowerStep)
            {
                _tutorialUi.ShowCuePower();
                _powerView.PowerTreshold = _inputSettings.TutorialPowerTreshold;
            }

            HideHand();
            _pointerView.SetActive(true);
            _pointing = _pointerView.GetBehaviour().StartCoroutine(MoveHand(_isPowerStep
                ? _tutorialUi.GetPowerPointerPivots()
                : _tutorialUi.GetCuePointerPivots()));
        }

        public void DeactivateTutorialStep()
        {
            _tutorialUi.SetActive(false);
            HideHand();
            _powerView.PowerTreshold = _inputSettings.DefaultPowerTreshold;
            _isPowerStep = !_isPowerStep;
        }

        public void Dispose()
        {
            _tutorialUi.SetActive(false);
            HideHand();
        }

        private IEnumerator MoveHand(Vector3[] pivots)
        {
            for (var i = 0; ; i = (i + 1) % pivots.Length)
            {
                _pointerView.SetToPosition(pivots[i]);
                yield return new WaitForSeconds(PivotSeconds);
            }
        }

        private void HideHand()
        {
            if (_pointing != null)
            {
                _pointerView.GetBehaviour().StopCoroutine(_pointing);
                _pointing = null;
            }

            _pointerView.SetActive(false);
        }
    }
}
