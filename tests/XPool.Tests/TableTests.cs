/*
 * Plays single shots on the table and checks the physics results through the collision log, the
 * guidelines and the shot counter in the snapshots. Each test starts a fresh GameRun, mostly on
 * level 1 with the default profile, and aims with drags on the drag area, the hit point selector
 * or the wheel, or with clicks at points on the cloth. The waits after each shot let the balls
 * come to rest before the next command or snapshot, so shortening them changes the outcome.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace XPool.Tests
{
    public class TableTests
    {
        private const string Table = "ProjectContext/TableScreen/";

        [Fact]
        public void AStraightShotPocketsTheBallAndTheBallsComeToRest()
        {
            // Level 1 starts with five shots; one straight shot takes the counter to four and wins
            // the level.
            var output = new GameRun().WithProfile().Play(GameRun.ToTable, "show", GameRun.Shoot, "wait 6", "show");

            Assert.Contains(Table + "ShotCountView/_text: \"5\"", output);
            Assert.Contains("[CreateColission] CueBall with Ball1", output);
            Assert.Contains("[CreateColission] Ball1 with Pocket4", output);
            Assert.Contains(Table + "ShotCountView/_text: \"4\"", output);
            Assert.Contains("Positive game finish reached!", output);
        }

        [Fact]
        public void SpinFromTheHitPointFollowsThroughOrDrawsBack()
        {
            // HitSystem spins the cue ball about the shot's left: the handle down gives top spin, up back spin.
            var output = new GameRun().WithProfile().Play(GameRun.ToTable, "drag " + Table + "HitPointSelector 0 -300", "wait 1",
                                                          GameRun.Shoot, "wait 8", "drag " + Table + "HitPointSelector 0 300",
                                                          "wait 1", GameRun.Shoot, "wait 6");

            // Both shots are in one run: the top-spin shot leaves the cue ball in Pocket4 exactly
            // once, and the back-spin shot after the undo wins the level.
            Assert.Equal(1, Regex.Matches(output, "CueBall with Pocket4").Count); // follows Ball1 in: a foul
            Assert.Contains("Undo shot because of foul.", output);
            Assert.Contains("Positive game finish reached!", output); // drawn back, Ball1 sinks alone
        }

        [Fact]
        public void DraggingTurnsTheCueAwayFromTheBall()
        {
            var output = new GameRun().WithProfile().Play(GameRun.ToTable, "show", "drag " + Table + "DragArea 0 300", "wait 1",
                                                          "show", GameRun.Shoot, "wait 6");

            // The drag of 0, 300 shows up as the logged displacement.
            Assert.Contains("CreateInputEntity. delta: (0.0, 75.0) displacement (0.0, 300.0)", output);
            Assert.Contains("Table/Guideline/HitBallGuideline [line (-1.00, 0.15, -0.34)", output);
            var aims = Regex.Matches(output, @"CueBallGuideline \[line .*\]").Select(m => m.Value).ToList();
            // The two snapshots, before and after the drag, must show different cue ball aims.
            Assert.Equal(2, aims.Distinct().Count());
            Assert.Contains("[CreateColission] CueBall with Cushion", output);
            // The turned cue reaches a cushion without touching Ball1.
            Assert.DoesNotContain("CueBall with Ball1", output);
        }

        [Fact]
        public void TappingABallAimsAtIt()
        {
            // Level 2 is used; the first click on the cloth aims at an empty spot, and the second
            // click at a ball's position aims the cue at it.
            var output = new GameRun().WithProfile(lastCompletedLevel: 1, tutorials: "[1,2]").Play(GameRun.ToTable,
                "click Table/Cloth@0.5,0,-0.3", "wait 1", "show", "click Table/Cloth@0.21,0,0.02", "wait 1", GameRun.Shoot, "wait 3");

            Assert.Contains("Table/Guideline/HitBallGuideline [line (0.53, 0.15, -0.31)", output);
            Assert.Contains("[CreateColission] CueBall with Ball1", output);
        }

        [Fact]
        public void AfterTheBallsStopTheNextTurnAimsAtTheBallAndTakesTheNextShot()
        {
            var output = new GameRun().WithProfile().Play(GameRun.ToTable, "drag " + Table + "DragArea 0 300", "wait 1",
                                                          GameRun.Shoot, "wait 8", GameRun.Shoot, "wait 8", "show");

            // Each shot creates one release entity, so two shots give two, and the counter goes
            // from five to three.
            Assert.Equal(2, Regex.Matches(output, "CreateReleaseEntity").Count);
            Assert.Contains("[CreateColission] CueBall with Ball1", output);
            Assert.Contains(Table + "ShotCountView/_text: \"3\"", output);
        }

        [Fact]
        public void AShotIntoTheLampBreaksItAndAFoulInTheSameShotBringsItBack()
        {
            // Level 8 has a lamp on the table; the wheel drag aims the shot into it.
            var output = new GameRun().WithProfile(lastCompletedLevel: 7, tutorials: "[1,2]").Play(GameRun.ToTable,
                "drag " + Table + "_dragWheel 0 -235", "wait 1", GameRun.Shoot, "wait 3");

            Assert.Contains("SoundsManager: play BallHitLamp", output);
            // InRange requires the "Broken" line to be logged and to come no later than the "Back"
            // line; a missing "Back" line gives an index of -1 and fails too.
            Assert.InRange(output.IndexOf("LampTableObject: Broken: its root is hidden"), 0,
                           output.IndexOf("LampTableObject: Back: its root is shown"));
        }
    }
}
