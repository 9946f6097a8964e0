/*
 * Immutable event payload holding the tutorial scene that was activated.
 */
namespace XPool.Lobby
{
    public class TutorialSceneActivatedEvent
    {
        public TutorialScene TutorialScene { get; }

        public TutorialSceneActivatedEvent(TutorialScene tutorialScene)
        {
            TutorialScene = tutorialScene;
        }
    }
}
