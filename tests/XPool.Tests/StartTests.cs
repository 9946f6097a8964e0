/*
 * Starts the game from its first launch and checks the boot trace, the choice between remote and
 * built-in static data, the loader, the consent popup, the avatar choice and a second start that
 * reuses the stored data. Without WithConfigServer the fetch goes to an address that does not
 * answer and the built-in data is used; with it, a selection popup lists the server's data files.
 * GameRun.Consent brings a run up to the consent popup, and Accept closes it. The last test plays
 * twice on one run, rewriting a data file between the two Play calls.
 */
using System.IO;
using Xunit;

namespace XPool.Tests
{
    public class StartTests
    {
        private const string Accept = "click ProjectContext/GdprPopupView/_acceptButton";

        [Fact]
        public void TheGameBootsAndQuitsThroughTheRootController()
        {
            var output = new GameRun().Play(GameRun.Boot);

            Assert.Contains("[TRACE] GameInitializer [Initialization]: Run", output);
            // Order matters: Stop must be logged after Start, so both indexes are taken and
            // compared, and the output is passed as the failure message.
            var started = output.IndexOf("[TRACE] RootController: Start");
            Assert.True(started >= 0, output);
            Assert.True(output.IndexOf("[TRACE] RootController: Stop") > started, output);
        }

        [Fact]
        public void WithoutTheConfigServerTheBuiltInDataIsUsed()
        {
            var run = new GameRun();
            var output = run.Play(GameRun.Consent, "show");

            // Without a config server the fetch to this address fails and the built-in data is
            // loaded instead.
            Assert.Contains("Cant fetch a remote config http://127.0.0.1:9/", output);
            Assert.Contains("_value: \"builtin-1\"", output);
            // The built-in version must also be saved as the game's static data file.
            Assert.Contains("\"VersionId\": \"builtin-1\"", run.File("GameStaticData.json"));
        }

        [Fact]
        public void TheDevConfigOffersTheDataListAndLoadsTheChoice()
        {
            // The run has a profile, so after the data choice it goes straight to the lobby and
            // the table.
            var run = new GameRun().WithProfile().WithConfigServer();
            var output = run.Play("wait SelectConfigPopup(Clone)/_selectButton", "show",
                                  "click SelectConfigPopup(Clone)/_content/_preloginItemPrefab(Clone)/_checkbox",
                                  "click SelectConfigPopup(Clone)/_selectButton", GameRun.InLobby, "show", GameRun.ToTable);

            // The popup lists the server's entries in order; "[2]" addresses the second copy of
            // the item prefab, the entry whose file is missing.
            Assert.Contains("_preloginItemPrefab(Clone)/_text: \"Remote v2\"", output);
            Assert.Contains("_preloginItemPrefab(Clone)[2]/_text: \"Missing file\"", output);
            Assert.Contains("_value: \"remote-2\"", output);
            // The chosen file's address is stored, so later starts load the same data.
            Assert.Contains("127.0.0.1:18765/GameStaticData.json", run.File("GameStaticDataFilePath.json"));
            Assert.Contains("\"VersionId\": \"remote-2\"", run.File("GameStaticData.json"));
            Assert.Contains("District ''/_clubView/_clubName: \"\"", output);
            Assert.Contains("LobbyScreen/PlayerAvatarView/_avatarImage [image avatar_2]", output);
            Assert.Contains("TableController: Start", output);
            // Checks that the lobby and the table start with the remote data without a null
            // reference in the log.
            Assert.DoesNotContain("NullReferenceException", output);
        }

        [Fact]
        public void AMissingDataChoiceFallsBackToTheBuiltInData()
        {
            var run = new GameRun().WithConfigServer();
            // Picks the second entry, whose file does not exist on the server.
            var output = run.Play("wait SelectConfigPopup(Clone)/_selectButton",
                                  "click SelectConfigPopup(Clone)/_content/_preloginItemPrefab(Clone)[2]/_checkbox",
                                  "click SelectConfigPopup(Clone)/_selectButton", GameRun.Consent, "show");

            // The failed fetch names the missing file, and play continues on the built-in data.
            Assert.Contains("Cant fetch a remote config " + GameRun.ServerUrl + "Missing.json", output);
            Assert.Contains("_value: \"builtin-1\"", output);
            Assert.Contains("\"Name\": \"Downtown\"", run.File("GameStaticData.json"));
        }

        [Fact]
        public void TheLoaderFillsItsBarThenUnloadsItsScene()
        {
            // The first snapshot is taken after 1.1 seconds, while the loader bar is still
            // filling; the second comes after the consent popup is up.
            var output = new GameRun().Play("wait 1.1", "show", GameRun.Consent, "show");

            // The slider value is printed with two decimals.
            Assert.Matches(@"LoaderScreen/_progressSlider \[slider 0\.\d\d\]", output);
            Assert.Matches(@"Loading takes \d+", output);
            // Only one snapshot may list the slider, so the loader scene must be gone by the
            // second.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "LoaderScreen/_progressSlider"));
        }

        [Fact]
        public void TheConsentLinksOpenAndAcceptingStoresItAndStartsAnalytics()
        {
            var run = new GameRun();
            // Clicks the privacy link inside the body text before accepting the consent.
            var output = run.Play(GameRun.Consent, "show", "click ProjectContext/GdprPopupView/_bodyText#privacy", Accept, "wait 1", "show");

            Assert.Contains("GdprPopupView/_acceptButton [button]", output);
            Assert.Contains("OpenURL: https://www.gamestudio.example/privacy-policy/", output);
            Assert.Contains("\"IsGdprAccepted\": true", run.File("PlayerProfileData.json"));
            // Accepting logs the consent event, the player creation and the session start.
            var analytics = run.File("analytics.jsonl");
            Assert.Contains("\"Type\":\"GDPREvent\"", analytics);
            Assert.Contains("\"Name\":\"Player_Created\"", analytics);
            Assert.Contains("\"Type\":\"SessionStartEvent\"", analytics);
        }

        [Fact]
        public void TheAvatarScreenCyclesAvatarsAndStoresTheChoice()
        {
            var run = new GameRun();
            // One step back in the avatar list gives avatar_3.
            var output = run.Play(GameRun.Consent, Accept, "wait 1", "click ProjectContext/ChooseAvatarScreen/_prevButton", "show",
                                  "click ProjectContext/ChooseAvatarScreen/_chooseButton", "wait 1", "show");

            Assert.Contains("ChooseAvatarScreen/_avatarImage [image avatar_3]", output);
            Assert.Contains("\"PlayerAvatarId\": \"avatar_3\"", run.File("PlayerProfileData.json"));
            Assert.Contains("\"CharacterChoose\":\"avatar_3\"", run.File("analytics.jsonl"));
            // Choosing the avatar leads on to the boss welcome dialog.
            Assert.Contains("BossDialogPopup/_titleText: \"WELCOME TO DOWNTOWN\"", output);
        }

        [Fact]
        public void ASecondStartKeepsTheProfileAndSkipsTheFirstRunScreens()
        {
            var run = new GameRun();
            // The first start runs through consent and the avatar choice, so the profile exists
            // before the second Play.
            run.Play(GameRun.Consent, Accept, "wait 1", "click ProjectContext/ChooseAvatarScreen/_chooseButton", "wait 1");
            var profile = run.File("PlayerProfileData.json");
            // Replaces the energy file with 3 points, stamped with the current time; the second
            // start must keep that value instead of a fresh one.
            File.WriteAllText(Path.Combine(run.DataPath, "EnergyData.json"), "{\"Energy\": 3, \"LastChangedTime\": \"" + System.DateTime.Now.ToString("o") + "\"}");

            var output = run.Play(GameRun.InLobby, "show");

            Assert.DoesNotContain("GdprPopupView", output);
            Assert.DoesNotContain("ChooseAvatarScreen", output);
            Assert.Contains("\"Balance\": 500", run.File("PlayerProfileData.json"));
            // The profile id from the first run is cut out with a regex, so the test fails if the
            // second start creates a new profile.
            Assert.Contains(System.Text.RegularExpressions.Regex.Match(profile, "\"Id\": \"[^\"]+\"").Value, run.File("PlayerProfileData.json"));
            Assert.Contains("\"Energy\": 3", run.File("EnergyData.json"));
        }
    }
}
