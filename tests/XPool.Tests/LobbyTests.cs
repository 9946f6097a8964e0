/*
 * Checks the lobby by running the game through GameRun with a seeded profile, then matching the
 * text its "show" command prints and sometimes the files it saved. Each test starts from a fresh
 * data folder, waits for the lobby's play button, and then types clicks and waits. The assertions
 * look for exact printed paths and values. WithProfile arguments that a test leaves unset take
 * their defaults, such as balance 500 and energy 5.
 */
using Xunit;

namespace XPool.Tests
{
    public class LobbyTests
    {
        private const string Lobby = "ProjectContext/LobbyScreen/";
        private const string Play = "click " + Lobby + "PlayButtonView/_playButton";

        [Fact]
        public void TheLobbyShowsBalanceEnergyAvatarTheMapAndTheBoss()
        {
            // Balance 1234 must print as "1,234"; with level 1 completed, level 2 is current and
            // the boss level 4 is still locked.
            var output = new GameRun().WithProfile(balance: 1234, lastCompletedLevel: 1, energy: 4).Play(GameRun.InLobby, "show");

            Assert.Contains(Lobby + "BalanceTopView/_balanceLabel: \"1,234\"", output);
            Assert.Contains(Lobby + "EnergyView/_energyValueText: \"4/5\"", output);
            Assert.Contains(Lobby + "PlayerAvatarView/_avatarImage [image avatar_2]", output);
            Assert.Contains("District 'Downtown'/_clubView/_clubName: \"DOWNTOWN\"", output);
            Assert.Contains("content/Level 1 (Common: Completed)/", output);
            Assert.Contains("content/Level 2 (Common: Current)/", output);
            Assert.Contains("content/Level 4 (Boss: Locked)/", output);
            Assert.Contains("District 'Harbor'/_clubView/_clubName: \"HARBOR\"", output);
            Assert.Contains(Lobby + "BossView/_nameText: \"The Doorman\"", output);
            Assert.Contains(Lobby + "BossView/Speech1: \"Nobody gets past me.\"", output);
            Assert.Contains(Lobby + "BossView/_avatarImage [image district_1]", output);
        }

        [Fact]
        public void PlayOpensTheLevelObjectivesAndCloseStaysInTheLobby()
        {
            var output = new GameRun().WithProfile(lastCompletedLevel: 1).Play(GameRun.InLobby, Play, "wait 1", "show",
                "click ProjectContext/LevelEnterPopupView/CloseButton", "wait 1", "show");

            Assert.Contains("LevelEnterPopupView/_titleText: \"2\"", output);
            Assert.Contains("SinkBallsInOrderObjectiveItem(Clone) [image objective_SinkBallsInOrder]", output);
            Assert.Contains("SinkAllBallsInAttemptsObjectiveItem(Clone) [image objective_SinkAllBallsInAttempts]", output);
            // There are two show commands but only one title line, so after Close the popup is
            // gone from the second print.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "LevelEnterPopupView/_titleText"));
            Assert.DoesNotContain("TableController: Start", output);
        }

        [Fact]
        public void AcceptingTheLevelLeavesTheLobbyForTheTable()
        {
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, Play, "wait 1", "click ProjectContext/LevelEnterPopupView/AcceptButton", "wait 2");

            // Requiring an index above zero checks that the lobby trace was found; the table must
            // start only after it.
            var lobbyStopped = output.IndexOf("[TRACE] LobbyController: Stop");
            Assert.True(lobbyStopped > 0, output);
            Assert.True(output.IndexOf("[TRACE] TableController: Start") > lobbyStopped, output);
        }

        [Fact]
        public void WithoutEnergyPlayOffersARefillThatOnlyEnoughCoinsBuy()
        {
            const string refill = "click ProjectContext/OutOfEnergyPopupView/_refillButton";
            // Both players start with no energy and the refill costs 1000, so 500 cannot buy it,
            // while 2000 leaves 1000 and fills energy to 5/5.
            var poor = new GameRun().WithProfile(balance: 500, energy: 0);
            var poorOutput = poor.Play(GameRun.InLobby, Play, "wait 1", "show", refill, "wait 1", "show");
            var rich = new GameRun().WithProfile(balance: 2000, energy: 0);
            var richOutput = rich.Play(GameRun.InLobby, Play, "wait 1", refill, "wait 1", "show");

            Assert.Contains("OutOfEnergyPopupView/_refillText: \"1000\"", poorOutput);
            // The poor player never reaches the level popup, and the saved energy stays 0.
            Assert.DoesNotContain("LevelEnterPopupView", poorOutput);
            Assert.Contains("\"Energy\": 0", poor.File("EnergyData.json"));
            Assert.Contains(Lobby + "BalanceTopView/_balanceLabel: \"1,000\"", richOutput);
            Assert.Contains(Lobby + "EnergyView/_energyValueText: \"5/5\"", richOutput);
            // The title is 1 because the default profile has no completed level.
            Assert.Contains("LevelEnterPopupView/_titleText: \"1\"", richOutput);
        }

        [Fact]
        public void HarvestingAddsCoinsOncePerPeriod()
        {
            const string claim = "click " + Lobby + "HarvestBarView/_claimButton";
            var run = new GameRun().WithProfile();
            // From the default 500, the expected 625 means one claim is worth 125 and the second
            // click in the same period adds nothing.
            var output = run.Play(GameRun.InLobby, claim, "wait 1", claim, "wait 1", "show");

            Assert.Contains(Lobby + "BalanceTopView/_balanceLabel: \"625\"", output);
            Assert.Contains("\"Balance\": 625", run.File("PlayerProfileData.json"));
            // A single CoinsHarvestEvent line in analytics.jsonl shows that the second claim was
            // not counted, and a timer restarting near 24 hours shows the new period.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.File("analytics.jsonl"), "CoinsHarvestEvent"));
            Assert.Matches(@"HarvestBarView/_timerText: ""23:59:\d\d""", output);
        }
    }
}
