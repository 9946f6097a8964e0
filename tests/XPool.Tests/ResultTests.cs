/*
 * Plays one level per test through GameRun's scripted commands and checks what each result leaves
 * behind: the output of the "show" snapshots, the saved profile, the analytics log and the
 * settings files. Each test builds a fresh run with AtLevel, so the level's number, the starting
 * balance and the finished tutorials are fixed before play. Command scripts are built from the
 * shared path prefixes and the Miss and OpenSettings sequences, which Play takes alongside single
 * strings. Reward, balance and energy figures are asserted as exact values, so a change to level
 * data or prices shows up here.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace XPool.Tests
{
    public class ResultTests
    {
        private const string Table = "ProjectContext/TableScreen/";
        private const string Lose = "ProjectContext/LevelLosePopupView/_baseView/";
        private const string Phrase = "wait ProjectContext/BossPhrasePopup/_textLabel";
        /// <summary>
        /// One weak shot followed by a two second wait, so the balls settle before the next
        /// command; the tests use it to spend a move without pocketing anything.
        /// </summary>
        private static readonly string[] Miss =
            {"drag " + Table + "_dragWheel 0 400", "wait 0.1", "slide " + Table + "_powerView 0.06", "wait 2"};
        /// <summary>
        /// Opens the in-table settings panel and waits for it, for the exit and toggle tests.
        /// </summary>
        private static readonly string[] OpenSettings = {"click " + Table + "TableSettingsButton/_button", "wait 1"};

        /// <summary>
        /// Repeats the four Miss commands count times and flattens them into one script, so
        /// Misses(5) yields 20 commands and spends five moves.
        /// </summary>
        private static string[] Misses(int count) => Enumerable.Repeat(Miss, count).SelectMany(lines => lines).ToArray();

        /// <summary>
        /// The level played is always completed + 1, so AtLevel(0) plays level 1 and AtLevel(4)
        /// plays level 5. The tutorial list marks scenes 1 and 2 as done, the ones TutorialTests
        /// show appearing on a fresh table and in the lobby, so neither interrupts these scripts.
        /// </summary>
        private static GameRun AtLevel(uint completed, uint balance = 500) =>
            new GameRun().WithProfile(balance: balance, lastCompletedLevel: completed, tutorials: "[1,2]");

        [Fact]
        public void WinningFillsTheObjectivesPaysTheRewardAndMakesTheNextLevelCurrent()
        {
            var run = AtLevel(0);
            // The second "show" comes after the lobby is reached, so its output holds the balance
            // after the reward is paid.
            var output = run.Play(GameRun.ToTable, GameRun.Shoot, "wait ProjectContext/LevelWinPopupView/_acceptButton", "wait 1", "show",
                                  "click ProjectContext/LevelWinPopupView/_acceptButton", GameRun.InLobby, "wait 3", "show");

            Assert.Contains("ObjectiveView1/_iconCompleted [image objective_completed]", output);
            Assert.Contains("LevelWinPopupView/_totalRewardsText: \"75\"", output);
            // 500 starting coins plus the 75 reward asserted above gives 575.
            Assert.Contains("LobbyScreen/BalanceTopView/_balanceLabel: \"575\"", output);
            Assert.Contains("\"LastCompletedLevelId\": 1", run.File("PlayerProfileData.json"));
            Assert.Contains("\"GameResult\":\"Win\"", run.File("analytics.jsonl"));
            // The lobby return sound must play exactly once; a second match in the output fails
            // the test.
            Assert.Single(Regex.Matches(output, "play LobbyBack"));
        }

        [Fact]
        public void OutOfMovesSellsMovesOnceThenTheLosePopupsRetryRestartsTheLevel()
        {
            var run = AtLevel(0);
            // Level 1 runs out after five misses; the first popup sells more moves, the second
            // round of five misses runs out again and this time the popup is closed, which leads
            // to the lose popup and its retry.
            var output = run.Play(GameRun.ToTable, Misses(5), "wait ProjectContext/OutOfMovesPopupView/_playButton", "show",
                "click ProjectContext/OutOfMovesPopupView/_playButton", "wait 1", "show", Misses(5),
                "wait ProjectContext/OutOfMovesPopupView/_closeButton", "click ProjectContext/OutOfMovesPopupView/_closeButton",
                "wait " + Lose + "_acceptButton", "show", "click " + Lose + "_acceptButton",
                "wait ProjectContext/LevelEnterPopupView/AcceptButton", "show");

            Assert.Contains("OutOfMovesPopupView/_playCostText: \"100\"", output);
            // Five shots on the counter after the purchased moves.
            Assert.Contains(Table + "ShotCountView/_text: \"5\"", output);
            // Only one OomUsedEvent may be logged, though the out-of-moves popup opens twice.
            Assert.Single(Regex.Matches(run.File("analytics.jsonl"), "OomUsedEvent"));
            Assert.Contains("\"CoinCost\":100", run.File("analytics.jsonl"));
            Assert.Contains("\"GameResult\":\"Lose\"", run.File("analytics.jsonl"));
            Assert.Contains(Lose + "_levelValueText: \"1\"", output);
            Assert.Contains("LevelEnterPopupView/_titleText: \"1\"", output);
            // 500 starting coins minus the single 100 coin purchase gives 400.
            Assert.Contains("\"Balance\": 400", run.File("PlayerProfileData.json"));
        }

        [Fact]
        public void ClosingTheLosePopupReturnsToTheMap()
        {
            // Leaving the app after the first shot spends and refunds; leaving it again once lost refunds nothing.
            string[] leaveAndComeBack = {"focus off", "wait 1", "focus on", "wait 1"};
            // The lobby is reached by closing the lose popup instead of retrying, with the app
            // left and resumed both after the first shot and once the level is lost.
            var output = AtLevel(0).Play(GameRun.ToTable, Miss, leaveAndComeBack, Misses(4), "wait ProjectContext/OutOfMovesPopupView/_closeButton",
                "click ProjectContext/OutOfMovesPopupView/_closeButton", "wait " + Lose + "_closeButton", leaveAndComeBack,
                "click " + Lose + "_closeButton", GameRun.InLobby, "show");

            // One of five energy points is gone after a lost level.
            Assert.Contains("LobbyScreen/EnergyView/_energyValueText: \"4/5\"", output);
            Assert.Contains("content/Level 1 (Common: Current)", output);
        }

        [Fact]
        public void AScratchShowsTheBossPhraseAndTheShotIsUndone()
        {
            // The wheel drag aims the cue ball straight into a pocket, and Phrase waits until the
            // boss phrase label exists before the snapshot.
            var output = AtLevel(0).Play(GameRun.ToTable, "drag " + Table + "_dragWheel 0 -963", "wait 1",
                                         "slide " + Table + "_powerView 0.5", Phrase, "show");

            Assert.Contains("CueBall with Pocket1", output);
            Assert.Contains("Undo shot because of foul.", output);
            Assert.Contains("BossPhrasePopup/_textLabel: \"SCRATCH!\"", output);
        }

        [Fact]
        public void AnOrderedLevelRejectsTheWrongBall()
        {
            // Level 2 is an ordered level; the standard Shoot sinks Ball2, which is not the ball
            // whose turn it is.
            var output = AtLevel(1).Play(GameRun.ToTable, GameRun.Shoot, Phrase, "show");

            Assert.Contains("Ball2 with Pocket1", output);
            Assert.Contains("BossPhrasePopup/_textLabel: \"WRONG ORDER!\"", output);
        }

        [Fact]
        public void ATimedLevelIsLostAtZero()
        {
            var run = AtLevel(4);
            // Only waits on the table with no shot taken; 21 seconds runs the level 5 timer down
            // to zero.
            var output = run.Play(GameRun.ToTable, "wait 21", "show");

            Assert.Contains(Table + "TimerView/_text: \"0 SEC\"", output);
            Assert.Contains(Lose + "_levelValueText: \"5\"", output);
            Assert.Contains("\"GameResult\":\"Lose\"", run.File("analytics.jsonl"));
        }

        [Fact]
        public void AComboShowsItsBannerAndRaisesTheReward()
        {
            // The first shot triggers the combo banner; the second, after six seconds of settling,
            // finishes the level so the win popup shows the total.
            var output = AtLevel(4).Play(GameRun.ToTable, GameRun.Shoot, "wait " + Table + "ComboView/_throughBallAnimation", "show",
                "wait 6", GameRun.Shoot, "wait ProjectContext/LevelWinPopupView/_acceptButton", "wait 1", "show");

            Assert.Contains(Table + "ComboView/_throughBallAnimation [image combo_through_ball]", output);
            Assert.Contains("ComboRewardItem(Clone)/_valueText: \"20\"", output);
            // The 170 total includes the 20 coin combo item asserted above.
            Assert.Contains("LevelWinPopupView/_totalRewardsText: \"170\"", output);
        }

        [Fact]
        public void ExitAfterAShotAsksAndQuitsTheLevel()
        {
            var run = AtLevel(0);
            // The exit button asks first; the snapshot between the two clicks must list the quit
            // button of the confirmation popup.
            var output = run.Play(GameRun.ToTable, Miss, OpenSettings, "click ProjectContext/TableSettingsView/ExitSetting/_button",
                                  "wait 1", "show", "click ProjectContext/ExitTablePopupView/_quitButton", GameRun.InLobby, "show");

            Assert.Contains("ProjectContext/ExitTablePopupView/_quitButton [button]", output);
            Assert.Contains("\"GameResult\":\"Quit\"", run.File("analytics.jsonl"));
            // Quitting after a shot still costs one energy point, leaving 4 of 5.
            Assert.Contains("LobbyScreen/EnergyView/_energyValueText: \"4/5\"", output);
        }

        [Fact]
        public void LeavingTheAppAfterAShotSpendsTheEnergyUntilItComesBack()
        {
            string[] exit = {"click ProjectContext/TableSettingsView/ExitSetting/_button", "wait 1", "click ProjectContext/ExitTablePopupView/_quitButton"};
            // Loses focus after the shot and never regains it before exiting; the lobby then shows
            // 3 of 5 energy.
            var gone = AtLevel(0).Play(GameRun.ToTable, Miss, "focus off", "wait 1", OpenSettings, exit, GameRun.InLobby, "show");
            // Same script, but focus comes back before exiting, which leaves 4 of 5 energy.
            var back = AtLevel(0).Play(GameRun.ToTable, Miss, "focus off", "wait 1", "focus on", "wait 1", OpenSettings, exit, GameRun.InLobby, "show");

            Assert.Contains("LobbyScreen/EnergyView/_energyValueText: \"3/5\"", gone);
            Assert.Contains("LobbyScreen/EnergyView/_energyValueText: \"4/5\"", back);
        }

        [Fact]
        public void TheTableSettingsToggleSoundAndMusic()
        {
            var run = AtLevel(0);
            // Each toggle is flipped once from the table settings panel; the stored flags are read
            // back as the raw file text.
            var output = run.Play(GameRun.ToTable, OpenSettings, "toggle ProjectContext/TableSettingsView/Sound/_toggle",
                                  "toggle ProjectContext/TableSettingsView/Music/_toggle", "show");

            Assert.Contains("TableSettingsView/Sound/_toggle [toggle on]", output);
            // The level debug entry must appear among the table settings.
            Assert.Contains("TableSettingsView/LevelDebugSetting/_button [button]", output);
            Assert.Equal("false", run.File("IsSfxEnabled.json"));
            Assert.Equal("false", run.File("IsMusicEnabled.json"));
        }

        [Fact]
        public void ABossLevelStartsWithTheBossDialogAndItsWinMovesTheMapToTheNextDistrict()
        {
            // Starts in the lobby so the level 4 boss run goes through the play button and the
            // level enter popup.
            const string play = "click ProjectContext/LobbyScreen/PlayButtonView/_playButton";
            const string dialog = "ProjectContext/BossDialogPopup/_closeButton";
            // After the win the boss dialog opens again; once it is closed, the map is given six
            // seconds before the next play shows level 5.
            var output = AtLevel(3).Play(GameRun.InLobby, play, "wait 1", "click ProjectContext/LevelEnterPopupView/AcceptButton",
                "wait " + dialog, "show", "click " + dialog, "wait 1", GameRun.Shoot, "wait 6", GameRun.Shoot,
                "wait ProjectContext/LevelWinPopupView/_acceptButton", "click ProjectContext/LevelWinPopupView/_acceptButton",
                "wait " + dialog, "click " + dialog, GameRun.InLobby, "wait 6", play, "wait 1", "show");

            Assert.Contains("BossDialogPopup/_messageText: \"YOU MADE IT THIS FAR. NOW FACE ME!\"", output);
            Assert.Contains("play DistrictOwned", output);
            Assert.Contains("LevelEnterPopupView/_titleText: \"5\"", output);
        }

        [Fact]
        public void ClickingAnObjectiveShowsItsTooltip()
        {
            // Level 9 has a blocked-pockets objective at ObjectiveView4; clicking it shows the
            // tooltip.
            var output = AtLevel(8).Play(GameRun.ToTable, "click " + Table + "ObjectivePanel/_scrollView/content/ObjectiveView4", "show");

            Assert.Contains("BlockedPocketsTooltip(Clone)/Text: \"Don't pocket into the closed pockets\"", output);
            Assert.Contains("Table/Guideline/CueBallGuideline [line", output);
            // While the tooltip is shown only the cue ball guideline is drawn, with no line for a
            // hit ball.
            Assert.DoesNotContain("HitBallGuideline", output);
        }
    }
}
