/*
 * Checks the settings popup and the popups it opens by running the game through GameRun from a
 * saved profile. Each test types clicks, toggles and text, then matches what "show" prints, the
 * addresses the game reports as opened, and the files it saves. The toggle test calls Play twice
 * on one GameRun, so the second process reads what the first one stored.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace XPool.Tests
{
    public class PopupTests
    {
        private const string Settings = "ProjectContext/LobbySettingsPopupView/";
        private const string OpenSettings = "click ProjectContext/LobbyScreen/LobbySettingsButton/_button";
        private const string CloseSettings = "click " + Settings + "_closeButton";

        [Fact]
        public void TheSettingsOpenFromTheLobbyWithTheVersionAndClose()
        {
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, OpenSettings, "wait 1", "show", CloseSettings, "wait 1", "show");

            Assert.Contains(Settings + "_versionText: \"Version 1.0.0\"", output);
            // There are two show commands but only one version line, so the second print, after
            // Close, no longer has the popup.
            Assert.Single(Regex.Matches(output, Regex.Escape(Settings + "_versionText")));
        }

        [Fact]
        public void TheSoundMusicAndNotificationTogglesAreStoredAndSurviveARestart()
        {
            var run = new GameRun().WithProfile();
            // The first process switches all three toggles; the second starts over the same data
            // folder to read what was stored.
            run.Play(GameRun.InLobby, OpenSettings, "wait 1", "toggle " + Settings + "Music/_toggle",
                     "toggle " + Settings + "Sound/_toggle", "toggle " + Settings + "Notification/_toggle", "wait 1");
            var output = run.Play(GameRun.InLobby, OpenSettings, "wait 1", "show");

            // Each setting is stored as the bare text false, while the reopened popup is expected
            // to print each toggle as on.
            Assert.Equal("false", run.File("IsMusicEnabled.json"));
            Assert.Equal("false", run.File("IsSfxEnabled.json"));
            Assert.Equal("false", run.File("IsNotificationsEnabled.json"));
            Assert.Contains(Settings + "Music/_toggle [toggle on]", output);
            Assert.Contains(Settings + "Sound/_toggle [toggle on]", output);
            Assert.Contains(Settings + "Notification/_toggle [toggle on]", output);
        }

        [Fact]
        public void ALinkOpensItsAddressOnceHoweverOftenTheSettingsWereOpened()
        {
            // The settings open, close and open again before one Privacy click, which must report
            // the address exactly once.
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, OpenSettings, "wait 1", CloseSettings, "wait 1",
                                                          OpenSettings, "wait 1", "click " + Settings + "Privacy/_button", "wait 1");

            Assert.Single(Regex.Matches(output, Regex.Escape("OpenURL: https://www.studio.example/privacy-policy/")));
        }

        [Fact]
        public void AboutFaqAndRulesShowTheirContent()
        {
            // Each popup is closed before the next button is clicked, all from the one settings
            // popup that stays open.
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, OpenSettings, "wait 1",
                "click " + Settings + "About/_button", "wait 1", "show", "click ProjectContext/AboutPopup/_closeButton", "wait 1",
                "click " + Settings + "FAQ/_button", "wait 1", "show", "click ProjectContext/FAQPopupView/_closeButton", "wait 1",
                "click " + Settings + "GameRules/_button", "wait 1", "show");

            Assert.Contains("ProjectContext/AboutPopup/_popupText: \"Pool X developed by", output);
            Assert.Contains("FAQPopupView/_scrollView/Faq1/_numberLabel: \"How do I aim?\"", output);
            Assert.Contains("FAQPopupView/_scrollView/Faq3/_numberLabel: \"How do I get coins?\"", output);
            Assert.Contains("GameRulesPopupView/_scrollView/Rule1/_descriptionLabel: \"Pocket every target ball before you run out of shots.\"", output);
        }

        [Fact]
        public void SupportOpensTheSupportPageWithThePlayerId()
        {
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, OpenSettings, "wait 1", "click " + Settings + "Support/_button",
                                                          "wait 1", "click ProjectContext/SupportPopup/_supportButton", "wait 1");

            // The user_id is the Id that WithProfile wrote.
            Assert.Contains("OpenURL: https://support.example/support_main.do?user_id=test-player&name=Pool master&email=", output);
        }

        [Fact]
        public void TheDebugPopupMovesTheLevelTheMapFollowsAndResetKeepsTheAvatar()
        {
            const string debug = "ProjectContext/LobbyDebugPopupView/";
            const string open = "click ProjectContext/LobbyScreen/LobbyDebugButton/_button";
            // Two next clicks must lead to Level 3 of 9; the map is read again after a move by
            // typed input and closing, and once more after reset and a round trip to the table.
            var output = new GameRun().WithProfile().Play(GameRun.InLobby, open,
                "wait 1", "click " + debug + "Levels/_nextButton", "click " + debug + "Levels/_nextButton", "show",
                "type " + debug + "Levels/_levelInput \"x\"", "click " + debug + "Levels/_moveButton", "show",
                "type " + debug + "Levels/_levelInput \"6\"", "click " + debug + "Levels/_moveButton",
                "click " + debug + "_closeButton", "wait 1", "show", open, "wait 1", "click " + debug + "Levels/_resetButton",
                "click " + debug + "_closeButton", "wait 1", GameRun.ToTable, "click ProjectContext/TableScreen/TableSettingsButton/_button",
                "wait 1", "click ProjectContext/TableSettingsView/ExitSetting/_button", GameRun.InLobby, "show");
            // Keeps the text from the last printed lobby balance onward, so the last two checks
            // see only the lobby after the reset and the table round trip.
            var back = output.Substring(output.LastIndexOf("LobbyScreen/BalanceTopView"));

            Assert.Contains(debug + "Levels/_levelsInfo: \"Level 3 of 9\"", output);
            Assert.Contains(debug + "Levels/_levelsInfo: \"Level 1 of 9\"", output);
            Assert.Matches(@"Level 2 \([^)]*\)/StrokeImage \[image CompletedStrokeSprite\]", output);
            // After the move to level 6, the Harbor map draws level 5 as completed and level 6 as
            // locked.
            Assert.Matches(@"'Harbor'/_levelsListView/content/Level 5 \([^)]*\)/StrokeImage \[image CompletedStrokeSprite\]", output);
            Assert.Matches(@"'Harbor'/_levelsListView/content/Level 6 \([^)]*\)/StrokeImage \[image LockedStrokeSprite\]", output);
            Assert.Contains("LobbyScreen/PlayerAvatarView/_avatarImage [image avatar_2]", back);
            // After the reset, level 1 is current again while the avatar stays avatar_2.
            Assert.Contains("content/Level 1 (Common: Current)", back);
        }
    }
}
