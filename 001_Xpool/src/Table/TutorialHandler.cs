/*
 * Shows the table tutorial's steps, which alternate: aim the cue at the ball, then shoot. The shooting
 * step shows the power pointer and asks for the tutorial's shot power; each step hides when it is done.
 */
using XPool.Table.Handler;
using XPool.Table.UI;
using XPool.Tutorial;

namespace XPool.Table
{
    public class TutorialHandler : ISystemHandler
    {
        private readonly ITableTutorialUI _tutorialUi;
        private readonly IPowerView _powerView;
        private readonly InputSettings _inputSettings;
        private bool _isPowerStep;

        public TutorialHandler(ITableTutorialUI tutorialUi, IPowerView powerView, InputSettings inputSettings)
        {
            _tutorialUi = tutorialUi;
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
        }

        public void DeactivateTutorialStep()
        {
            _tutorialUi.SetActive(false);
            _powerView.PowerTreshold = _inputSettings.DefaultPowerTreshold;
            _isPowerStep = !_isPowerStep;
        }

        public void Dispose()
        {
            _tutorialUi.SetActive(false);
        }
    }
}
