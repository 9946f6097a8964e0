/*
 * Checks the tutorials: the aim and power pointers on the first table, the ball blink on the first
 * ordered level and the harvesting lead in the lobby. The tutorial list passed to WithProfile
 * decides which scenes still run, and each test plays twice or reads the profile to confirm a
 * completed scene is stored and not shown again.
 */
using Xunit;

namespace XPool.Tests
{
    public class TutorialTests
    {
        private const string Table = "ProjectContext/TableScreen/";

        [Fact]
        public void TheFirstTableShowsTheAimThenThePowerAndAShotCompletesIt()
        {
            var run = new GameRun().WithProfile(tutorials: "[]");
            var output = run.Play(GameRun.ToTable, "show", "drag " + Table + "DragArea 0 2", "wait 1", "show",
                                  "slide " + Table + "_powerView 0.2", "wait 1", "show", GameRun.Shoot, "wait 1", "show",
                                  "wait ProjectContext/LevelWinPopupView/_acceptButton");
            // Each snapshot lists ShotCountView, so steps[n] holds the rest of the nth snapshot up
            // to the next one's ShotCountView line; four snapshots give pieces 0 to 4.
            var steps = output.Split("TableScreen/ShotCountView");

            Assert.Contains("ProjectContext/TableTutorialUI/_cuePointer [image tutorial_aim_arrow]", steps[1]);
            Assert.Contains("ProjectContext/PointerView [image tutorial_hand]", steps[1]);
            Assert.Contains("ProjectContext/TableTutorialUI/_powerPointer [image tutorial_power_arrow]", steps[2]);
            Assert.Contains("ProjectContext/TableTutorialUI/_powerPointer", steps[3]);
            // After the shot the fourth snapshot must have no tutorial UI left.
            Assert.DoesNotContain("TableTutorialUI", steps[4]);
            Assert.Contains("CreateReleaseEntity. Power value : 0.8", output);
            // The shot is released at 0.8 power, not the 0.2 set on the slider.
            Assert.DoesNotContain("Power value : 0.2", output);
            // Carriage returns are stripped so the expected JSON layout matches on either line
            // ending.
            Assert.Contains("\"CompletedTutorialScenes\": [\n    1\n  ]", run.File("PlayerProfileData.json").Replace("\r", ""));
        }

        [Fact]
        public void TheFirstOrderedLevelBlinksItsFirstBallOnce()
        {
            var run = new GameRun().WithProfile(lastCompletedLevel: 1, tutorials: "[1,2]");
            var first = run.Play(GameRun.ToTable);
            // Both plays use the same run, so the second start sees the blink already stored as
            // done.
            var second = run.Play(GameRun.ToTable, "show");

            Assert.Contains("SinkOrderObjectiveTutorialController: Ball 1 blinks", first);
            Assert.DoesNotContain("blinks", second);
            // Level 2 starts with eight shots.
            Assert.Contains(Table + "ShotCountView/_text: \"8\"", second);
            Assert.Contains("NextBallTargetView(Clone)/Image1 [image 1]", second);
            Assert.Contains("NextBallTargetView(Clone)/Image3 [image 3]", second);
        }

        [Fact]
        public void TheHarvestingTutorialLeadsToTheCollectButtonOnce()
        {
            // Only scene 1 is listed as done, so the harvest tutorial runs in the lobby.
            var run = new GameRun().WithProfile(lastCompletedLevel: 1, tutorials: "[1]");
            var output = run.Play(GameRun.InLobby, "wait ProjectContext/BossDialogPopup/_closeButton", "show",
                                  "click ProjectContext/BossDialogPopup/_closeButton", "wait 1", "show",
                                  "click ProjectContext/LobbyScreen/HarvestBarView/_claimButton", "wait 1", "show");
            // A second start on the same run must not show the harvest dialog or the shaded area
            // again.
            var again = run.Play(GameRun.InLobby, "wait 2", "show");

            Assert.Contains("BossDialogPopup/_messageText: \"YOUR FREE COINS ARE READY. COLLECT THEM!\"", output);
            Assert.Contains("ProjectContext/TutorialShadedArea [image tutorial_shade]", output);
            Assert.Contains("LobbyScreen/BalanceTopView/_balanceLabel: \"625\"", output);
            Assert.DoesNotContain("BossDialogPopup", again);
            Assert.DoesNotContain("TutorialShadedArea", again);
        }
    }
}
