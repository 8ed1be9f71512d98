/*
 * Shared xUnit fixture that prepares an isolated run of the program for the "App" collection. It
 * creates a temp working folder, starts a Node server script on fixed ports and writes
 * config.json. It then launches the program's entry point on an STA thread and waits until the
 * message panel reports a connection. Its helpers let tests run code on the UI thread, find
 * controls, reach private members by reflection, open dialogs, read log files and call the server
 * directly. Dispose stops the server process.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using HBClient.Models;
using Xunit;

namespace HBClient.Tests
{
    // One program for the whole run: the first MainForm of a process holds the named mutex.
    // It runs in a folder of its own, against the server's stand-in (stubs/server.js) started here.
    public class AppFixture : IDisposable
    {
        /// <summary>
        /// The config below uses these ports: HTTP and WSS for the server, two remote_server ports
        /// for the active entries and two listen ports for the passive ones.
        /// </summary>
        public const int HttpPort = 3180, WssPort = 3543, ActivePort = 6181, PassivePort = 6182, OtherNameActivePort = 6183, OtherNamePassivePort = 6184;
        /// <summary>
        /// TokenA is the token written into config.json.
        /// </summary>
        public const string TokenA = "token-clinic-a", TokenB = "token-clinic-b";
        /// <summary>
        /// Used as both api_base and socket_base in the config.
        /// </summary>
        public static readonly string Api = $"http://127.0.0.1:{HttpPort}";
        /// <summary>
        /// Resolved once, when the type is first used, by walking up from the test binaries.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();

        public string WorkDir { get; }
        public MainForm Form { get; private set; }
        public Thread UiThread { get; }
        public HttpClient Http { get; }
        private readonly Process server;

        public AppFixture()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each run its own folder.
            WorkDir = Path.Combine(Path.GetTempPath(), "hbclient-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
            // TMPDIR and XDG_CONFIG_HOME point into the work folder so temp and per-user config
            // files from this process land there.
            Environment.SetEnvironmentVariable("TMPDIR", WorkDir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", WorkDir);
            // MagicHelper's paths are relative, so this makes config.json and settings.json
            // resolve inside WorkDir; the relative write of config.json below relies on it too.
            Environment.CurrentDirectory = WorkDir;
            Http = new HttpClient();
            // Mono's thread pool starts with a thread a core, and each passive entry's accept loop holds one.
            ThreadPool.SetMinThreads(16, 16);

            // Setting EnvironmentVariables requires UseShellExecute to be false; the script path
            // is quoted in case it contains spaces.
            var start = new ProcessStartInfo("node", $"\"{Path.Combine(RepoRoot, "stubs", "server.js")}\"") { UseShellExecute = false };
            start.EnvironmentVariables["HTTP_PORT"] = HttpPort.ToString();
            start.EnvironmentVariables["WSS_PORT"] = WssPort.ToString();
            server = Process.Start(start);
            // Any HTTP answer, even an error status, counts as started; only a connection failure,
            // raised through Wait, keeps the polling going for up to 20 seconds.
            Assert.True(WaitFor(() => { try { Http.GetAsync(Api + "/device").Wait(); return true; } catch (Exception) { return false; } }, 20000), "stand-in did not start");
            // The program checks the WebSocket endpoints' certificate: Mono trusts the stand-in's for this run only.
            Process.Start("cert-sync", $"--quiet --user \"{Path.Combine(RepoRoot, "stubs", "cert.pem")}\"").WaitForExit();

            File.WriteAllText("config.json", JsonConvert.SerializeObject(new ConfigModel
            {
                api_base = Api,
                socket_base = Api,
                token = TokenA,
                hl7_mllp = new Hl7MllpModel
                {
                    active = new List<Active>
                    {
                        new Active { desc = "Active", remote_server = $"127.0.0.1:{ActivePort}", ws_endpoint = $"wss://127.0.0.1:{WssPort}/hl7/active" },
                        new Active { desc = "Active, other name", remote_server = $"127.0.0.1:{OtherNameActivePort}", ws_endpoint = $"wss://localhost:{WssPort}/hl7/active" }
                    },
                    passive = new List<Passive>
                    {
                        new Passive { desc = "Passive", listen_port = PassivePort.ToString(), ws_endpoint = $"wss://127.0.0.1:{WssPort}/hl7/passive" },
                        new Passive { desc = "Passive, other name", listen_port = OtherNamePassivePort.ToString(), ws_endpoint = $"wss://localhost:{WssPort}/hl7/passive" }
                    }
                }
            }));

            // Program.Main takes no arguments, hence null; a background thread does not keep the
            // test process alive when the run ends.
            UiThread = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
            // The apartment state must be set before Start; Main's STAThread attribute does not
            // apply when Main is invoked on a thread created here.
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.Start();
            // Form is assigned inside the condition, and && keeps Panel, which marshals through
            // Form, from running while Form is still null.
            Assert.True(WaitFor(() => (Form = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null && Panel.Contains("Connection successful."), 30000), "the program did not connect");
        }

        /// <summary>
        /// GetDirectoryName of a path with a trailing separator returns the same folder, hence
        /// TrimEnd. If no folder up to the root has stubs/server.js, GetDirectoryName yields null
        /// and Path.Combine throws.
        /// </summary>
        public static string FindRepoRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.js")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        /// <summary>
        /// The condition is checked first, so an already true condition returns at once. The
        /// timeout is tested only after a failed check, at 100 ms steps, so 20000 ms allows about
        /// 200 checks.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the UI thread and blocks the caller until it
        /// returns; Form must already be set.
        /// </summary>
        public T Ui<T>(Func<T> func) => (T)Form.Invoke(func);

        public void Ui(Action action) => Form.Invoke(action);

        /// <summary>
        /// Searches all nested controls by Name; Single throws when none or more than one match.
        /// </summary>
        public T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Reads a private instance field only, not a property; a missing name makes GetField
        /// return null and the call then throws.
        /// </summary>
        public T Member<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// Invokes a private instance method by name; overloaded names make GetMethod throw an
        /// ambiguous match error.
        /// </summary>
        public void Call(object owner, string name, params object[] args) =>
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);

        /// <summary>
        /// The control's text is read on the UI thread through Ui.
        /// </summary>
        public string Panel => Ui(() => Find<RichTextBox>(Form, "richTextBox_server_message").Text);

        /// <summary>
        /// Joins every file starting with the prefix in logs/yyyyMM for the current month; a
        /// missing folder throws, and GetFiles does not promise any order.
        /// </summary>
        public string Log(string prefix) =>
            string.Concat(Directory.GetFiles(Path.Combine(WorkDir, "logs", DateTime.Now.ToString("yyyyMM")), prefix + "*").Select(File.ReadAllText));

        // Opens a dialog the way the user does (its button on MainForm) and waits until it shows.
        public T OpenDialog<T>(string buttonName) where T : Form
        {
            // BeginInvoke returns without waiting for the click; if the handler shows the dialog
            // modally, Invoke would not return until the dialog closed.
            Form.BeginInvoke(new Action(() => Find<Button>(Form, buttonName).PerformClick()));
            T dialog = null;
            // Visible is read on the UI thread; the wait ends once a form of type T is both open
            // and shown, or fails after 10 seconds.
            Assert.True(WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault()) != null && Ui(() => dialog.Visible), 10000));
            return dialog;
        }

        /// <summary>
        /// Sends synchronously by blocking on Result; the status code is not checked, and a body
        /// that is not a JSON object makes JObject.Parse throw.
        /// </summary>
        public JObject Send(HttpMethod method, string path, object body = null)
        {
            var request = new HttpRequestMessage(method, Api + path);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return JObject.Parse(Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            // An exception from Kill, for example when the process has already exited, is
            // swallowed so teardown never fails.
            try { server.Kill(); } catch (Exception) { }
        }
    }

    /// <summary>
    /// Every test class marked [Collection("App")], such as ApiTests, shares the single AppFixture,
    /// and xUnit does not run tests within the same collection in parallel.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
