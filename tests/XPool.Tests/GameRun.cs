/*
 * Runs the game's start (host) as a player would: a fresh process fed typed commands, with its own
 * data folder, the remote addresses pointed at this machine, and the stand-in config server when a
 * test asks for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace XPool.Tests
{
    /// <summary>
    /// One instance is one player's save folder, and each Play call starts a new process over the
    /// same files.
    /// </summary>
    public sealed class GameRun
    {
        /// <summary>
        /// The port 18765 here must match the one the python server is started on and the one
        /// Listening probes.
        /// </summary>
        public const string ServerUrl = "http://127.0.0.1:18765/";

        /// <summary>Time enough for the start: scene 0, the config attempt, the loader.</summary>
        public const string Boot = "wait 5";
        public const string Consent = "wait ProjectContext/GdprPopupView/_acceptButton";
        public const string InLobby = "wait ProjectContext/LobbyScreen/PlayButtonView/_playButton";
        public const string Shoot = "slide ProjectContext/TableScreen/_powerView 0.8";

        /// <summary>From the start to the table of the current level.</summary>
        public static readonly string[] ToTable =
        {
            InLobby, "click ProjectContext/LobbyScreen/PlayButtonView/_playButton", "wait 1",
            "click ProjectContext/LevelEnterPopupView/AcceptButton", "wait ProjectContext/TableScreen/_powerView", "wait 1"
        };
        /// <summary>
        /// _server is shared by every GameRun in the test process, and the lock stops two parallel
        /// tests from each starting one.
        /// </summary>
        private static readonly object ServerLock = new object();
        private static Process _server;

        /// <summary>
        /// A new GUID per instance keeps parallel runs from sharing saved files.
        /// </summary>
        public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "xpool-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// By default both remote addresses point at the loopback address; WithConfigServer
        /// replaces only the prelogin one.
        /// </summary>
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string>
        {
            ["XPOOL_PRELOGIN_URL"] = "http://127.0.0.1:9/PreloginConfigDev.json",
            ["XPOOL_CHECKIP_URL"] = "http://127.0.0.1:9/",
        };

        public static string RepoRoot
        {
            get
            {
                // Walks up from the test binaries until a folder holds XPool.sln; if none does,
                // dir becomes null and the loop throws.
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!System.IO.File.Exists(Path.Combine(dir.FullName, "XPool.sln")))
                {
                    dir = dir.Parent;
                }

                return dir.FullName;
            }
        }

        public string File(string name) => System.IO.File.ReadAllText(Path.Combine(DataPath, name));

        /// <summary>Stores a profile that has passed the first-run screens, and the energy it has.</summary>
        public GameRun WithProfile(uint balance = 500, uint lastCompletedLevel = 0, uint energy = 5, string tutorials = "[1]")
        {
            Directory.CreateDirectory(DataPath);
            // The JSON is built by concatenation, so tutorials goes in raw and must already be
            // JSON array text such as "[1]".
            System.IO.File.WriteAllText(Path.Combine(DataPath, "PlayerProfileData.json"),
                "{\"Id\": \"test-player\", \"Balance\": " + balance + ", \"LastCompletedLevelId\": " + lastCompletedLevel +
                ", \"PlayerAvatarId\": \"avatar_2\", \"IsGdprAccepted\": true, \"CompletedTutorialScenes\": " + tutorials + "}");
            // LastChangedTime is the local time of writing, in the round-trip "o" format.
            System.IO.File.WriteAllText(Path.Combine(DataPath, "EnergyData.json"),
                "{\"Energy\": " + energy + ", \"LastChangedTime\": \"" + DateTime.Now.ToString("o") + "\"}");
            return this;
        }

        /// <summary>Points the prelogin config at the stand-in server on this machine, starting it once.</summary>
        public GameRun WithConfigServer()
        {
            lock (ServerLock)
            {
                if (_server == null)
                {
                    // Needs python3 on the PATH; it serves the repository's stubs/remote folder on
                    // the loopback address only.
                    _server = Process.Start(new ProcessStartInfo("python3", "-m http.server 18765 --bind 127.0.0.1 --directory " +
                                                                           Path.Combine(RepoRoot, "stubs", "remote"))
                    {
                        RedirectStandardError = true, RedirectStandardOutput = true
                    });
                    AppDomain.CurrentDomain.ProcessExit += (sender, args) => _server.Kill();
                    // Polls up to 100 times, 100 ms apart, which is about 10 seconds; if nothing
                    // is listening by then, the run goes on anyway.
                    for (var i = 0; i < 100 && !Listening(); i++)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            Environment["XPOOL_PRELOGIN_URL"] = ServerUrl + "PreloginConfigDev.json";
            return this;
        }

        /// <summary>Starts the game, types the commands (one a line), and returns all it printed.</summary>
        public string Play(params object[] commands)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "XPool.Host.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            // XPOOL_DATA is set first, so an XPOOL_DATA entry in Environment would replace it.
            info.Environment["XPOOL_DATA"] = DataPath;
            foreach (var pair in Environment)
            {
                info.Environment[pair.Key] = pair.Value;
            }

            using (var process = Process.Start(info))
            {
                // Both pipes drain in the background before any input is written, so the game
                // cannot stall on a full output buffer.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands)
                {
                    // A string[] such as ToTable becomes one line per element; anything else is
                    // written through its ToString.
                    process.StandardInput.Write(command is string[] lines ? string.Join("\n", lines) + "\n" : command + "\n");
                }

                // quit asks the game to end, and closing the input marks that no more commands
                // follow.
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                // After 120 seconds the game is killed; whatever it printed is still logged and
                // returned.
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                }

                // The folder is created here for runs without WithProfile, and appending keeps
                // each Play's output in output.log.
                Directory.CreateDirectory(DataPath);
                System.IO.File.AppendAllText(Path.Combine(DataPath, "output.log"), output.Result + error.Result);
                return output.Result + error.Result;
            }
        }

        private static bool Listening()
        {
            try
            {
                using (new TcpClient("127.0.0.1", 18765))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
