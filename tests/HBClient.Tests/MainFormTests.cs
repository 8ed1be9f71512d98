/*
 * End-to-end tests that drive one running program through a shared AppFixture. Window state is
 * read and changed on the UI thread via app.Ui, the test web server is driven via app.Send, and
 * HL7 traffic goes over raw TCP in MLLP framing to the passive port or from the active port. The
 * tests run in declaration order and build on each other: settings saved earlier stay in effect,
 * registration switches the device from TokenA to TokenB, and exiting from the tray must come last
 * because nothing can run after it.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using HBClient.Forms;
using HBClient.Helpers;
using HBClient.Models;
using Xunit;

namespace HBClient.Tests
{
    /// <summary>
    /// Joining the "App" collection gives this class the collection's AppFixture instance as its
    /// constructor argument, so every test here talks to the same program.
    /// </summary>
    [Collection("App")]
    [TestCaseOrderer("HBClient.Tests.DeclarationOrderer", "HBClient.Tests")]
    public class MainFormTests
    {
        private readonly AppFixture app;

        public MainFormTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void Start_ShowsTheWindowAndWritesDefaultSettings()
        {
            // Control properties are read inside app.Ui so they are touched on the thread that
            // owns the form.
            Assert.True(app.Ui(() => app.Form.Visible));
            Assert.True(Directory.Exists(Path.Combine(app.WorkDir, "logs")));
            var settings = JsonConvert.DeserializeObject<SettingModel>(File.ReadAllText(Path.Combine(app.WorkDir, "settings.json")));
            // With no earlier settings file, the default worklist folder is the current user's
            // desktop.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), settings.worklist_folder);
        }

        [Fact]
        public void DeviceInfo_ShowsTheDeviceOfTheToken()
        {
            // All four device labels are read in one UI call, and their order matches the expected
            // array below.
            var labels = app.Ui(() => new[] { "id", "name", "customer", "branch" }
                .Select(name => app.Find<Label>(app.Form, $"label_device_{name}_content").Text).ToArray());
            Assert.Equal(new[] { "1001", "Ultrasound Room 1", "North Clinic", "Main Street" }, labels);
        }

        [Fact]
        public void ServerLink_PingsShowNewestOnTop()
        {
            // The connection message must already be on the panel before any ping is sent.
            Assert.Contains("Connection successful.", app.Panel);
            foreach (var text in new[] { "first ping", "second ping" })
            {
                // The ping result is the number of sockets the server delivered to, so retrying
                // until it is 1 waits for the program's socket to be registered.
                Assert.True(AppFixture.WaitFor(() => Ping(AppFixture.TokenA, text) == 1, 10000));
                Assert.True(AppFixture.WaitFor(() => app.Panel.Contains(text), 5000));
            }
            var lines = app.Panel.Split('\n').ToList();
            var second = lines.FindIndex(line => line.EndsWith(") second ping"));
            // Newest on top means the second ping's line index must lie between 0 and one less
            // than the first ping's index.
            Assert.InRange(second, 0, lines.FindIndex(line => line.EndsWith(") first ping")) - 1);
            Assert.Matches(@"^\(\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}\) second ping$", lines[second]);
        }

        [Fact]
        public void Settings_SaveWritesTheFileAndTheModel()
        {
            var dialog = app.OpenDialog<SettingsForm>("button_settings");
            var folder = Path.Combine(app.WorkDir, "saved");
            app.Ui(() =>
            {
                // Before any edit, the dialog shows the folder from the in-memory model.
                Assert.Equal(MagicHelper.SettingModel.worklist_folder, app.Find<TextBox>(dialog, "textBox_worklist_folder").Text);
                app.Find<TextBox>(dialog, "textBox_worklist_folder").Text = folder;
                app.Find<TextBox>(dialog, "textBox_execution_file").Text = "/bin/true";
                app.Find<TextBox>(dialog, "textBox_execute_arguments").Text = "--study 42";
                app.Find<Button>(dialog, "button_Save").PerformClick();
            });

            // The dialog hiding after Save is taken as the point where the file has been written.
            Assert.True(AppFixture.WaitFor(() => !app.Ui(() => dialog.Visible), 5000));
            var saved = JsonConvert.DeserializeObject<SettingModel>(File.ReadAllText(Path.Combine(app.WorkDir, "settings.json")));
            Assert.Equal(new[] { folder, "/bin/true", "--study 42" }, new[] { saved.worklist_folder, saved.execution_file, saved.execute_arguments });
            // Save also replaces the in-memory MagicHelper.SettingModel, not only settings.json.
            Assert.Equal(folder, MagicHelper.SettingModel.worklist_folder);
        }

        [Fact]
        public void WorklistUpdate_WritesTheFilesReportsAndRunsTheExecutionFile()
        {
            var folder = Directory.CreateDirectory(Path.Combine(app.WorkDir, "worklist")).FullName;
            var script = Path.Combine(app.WorkDir, "run.sh");
            var argsFile = Path.Combine(app.WorkDir, "args.txt");
            // The script writes whatever arguments it receives into args.txt, so the test can see
            // both that it ran and how it was called.
            File.WriteAllText(script, $"#!/bin/sh\necho \"$@\" > \"{argsFile}\"\n");
            Process.Start("chmod", $"+x \"{script}\"").WaitForExit();
            // The model is set in memory directly, without the dialog, so the next update uses
            // this folder and script.
            MagicHelper.SettingModel = new SettingModel { worklist_folder = folder, execution_file = script, execute_arguments = "--study 42" };

            // The second file contains a non-ASCII character, so the byte comparison below also
            // checks that the files are written as UTF-8.
            var files = new[] { new { filename = "a.wl", content = "PATIENT A" }, new { filename = "b.wl", content = "PATIENT B ü" } };
            var id = (string)app.Send(HttpMethod.Post, "/test/worklist", new { token = AppFixture.TokenA, files })["id"];

            // args.txt appearing shows the execution file has run, which the test treats as the
            // end of handling the update.
            Assert.True(AppFixture.WaitFor(() => File.Exists(argsFile), 10000));
            foreach (var file in files)
                Assert.Equal(Encoding.UTF8.GetBytes(file.content), File.ReadAllBytes(Path.Combine(folder, file.filename)));
            // echo ends its output with a newline, hence the trailing "\n".
            Assert.Equal("--study 42\n", File.ReadAllText(argsFile));
            // The id returned by the server is used to ask whether the program reported the update
            // back.
            Assert.True((bool)app.Send(HttpMethod.Get, "/test/worklist/" + id)["reported"]);
        }

        [Fact]
        public void Panel_PastMaxLinesKeepsTheNewestAndLogsEach()
        {
            // The loop runs MessageMaxLines + 1 times (messages 0 to MessageMaxLines), so the
            // panel goes one line past the maximum.
            for (var i = 0; i <= MagicHelper.MessageMaxLines; i++)
                app.Call(app.Form, "ShowMessage", $"message {i}");

            // Empty entries, such as the one after a trailing newline, are dropped before
            // counting.
            var lines = app.Panel.Split('\n').Where(line => line != "").ToList();
            // After trimming, the count must lie between the keep size and the maximum.
            Assert.InRange(lines.Count, MagicHelper.MessageKeepLines, MagicHelper.MessageMaxLines);
            Assert.True(lines.IndexOf($"message {MagicHelper.MessageMaxLines}") < lines.IndexOf($"message {MagicHelper.MessageMaxLines - 1}"));
            Assert.DoesNotContain("message 0", lines);
            // The console log also receives each message, so the newest one is found there with
            // its newline.
            Assert.Contains($"message {MagicHelper.MessageMaxLines}\n", app.Log("hl7-console-"));
        }

        [Fact]
        public void Hl7Passive_RelaysTheMessageAndAnswersWithTheAck()
        {
            // The ack must carry the control id of the message that was sent, here P-1.
            Assert.Contains("MSA|AA|P-1\r", Exchange(Message("P-1")));
            Assert.Contains("|P-1|", app.Log("hl7-passive-"));
        }

        [Fact]
        public void Hl7Passive_MessageEndsAtTheMllpEndEvenAcrossWrites()
        {
            var message = Message("P-2");
            // The message goes out in three writes: the first 10 characters, then everything up to
            // but not including the last "\r", then that "\r" alone. The \x1c and its \r therefore
            // arrive separately, and the ack may only come once both are in.
            Assert.Contains("MSA|AA|P-2\r", Exchange(message.Substring(0, 10), message.Substring(10, message.Length - 11), "\r"));
        }

        [Fact]
        public void Hl7Passive_TwoDevicesConnectedAtOnceGetEachTheirAck()
        {
            // Both connections are opened before either one sends, so the program has two sessions
            // at the same time.
            using (var first = new TcpClient("127.0.0.1", AppFixture.PassivePort))
            using (var second = new TcpClient("127.0.0.1", AppFixture.PassivePort))
            {
                // The pause gives the program time to accept both connections.
                Thread.Sleep(300);
                foreach (var (client, id) in new[] { (first, "P-3"), (second, "P-4") })
                {
                    var message = Message(id);
                    Write(client.GetStream(), message.Substring(0, 10));
                    // Pausing between the two halves means each session sees a partial message
                    // before the rest arrives.
                    Thread.Sleep(300);
                    Write(client.GetStream(), message.Substring(10));
                    // ReadMessage stops at the end marker, so the connection stays open while the
                    // next client is tested.
                    Assert.Contains($"MSA|AA|{id}\r", ReadMessage(client.GetStream()));
                }
            }
        }

        [Fact]
        public void Hl7Active_RelaysBothWays()
        {
            // Here the program is the client: it connects out to ActivePort, and the test plays
            // the device by listening there.
            var listener = new TcpListener(IPAddress.Loopback, AppFixture.ActivePort);
            listener.Start();
            try
            {
                var accept = listener.AcceptTcpClientAsync();
                // Waiting up to three retry intervals lets the program's reconnect attempts reach
                // the new listener.
                Assert.True(accept.Wait(MagicHelper.RetryTime * 3));
                using (var client = accept.Result)
                {
                    var stream = client.GetStream();
                    Write(stream, Message("A-1"));
                    Assert.Contains("MSA|AA|A-1\r", ReadMessage(stream));
                    // The server's "clients" count of 1 shows one program socket received the
                    // message sent on the /hl7/active path.
                    Assert.Equal(1, (int)app.Send(HttpMethod.Post, "/test/hl7", new { path = "/hl7/active", message = Message("S-1") })["clients"]);
                    // That server-side message must then be relayed out to the TCP device.
                    Assert.Contains("|S-1|", ReadMessage(stream));
                }
            }
            finally
            {
                listener.Stop();
            }
            // The active log must hold traffic in both directions.
            Assert.Contains("|A-1|", app.Log("hl7-active-"));
            Assert.Contains("|S-1|", app.Log("hl7-active-"));
        }

        [Fact]
        public void Hl7_EndpointWhoseCertificateIsForAnotherNameIsNotConnected()
        {
            foreach (var desc in new[] { "Active, other name", "Passive, other name" })
            {
                // For each endpoint whose certificate is for another name, the program must log a
                // close and reconnect attempt, and must never log a successful connect.
                Assert.True(AppFixture.WaitFor(() => app.Log("hl7-console-").Contains($"[{desc}] WebSocket closed, trying to reconnect"), 10000));
                Assert.DoesNotContain($"[{desc}] WebSocket connected", app.Log("hl7-console-"));
            }
        }

        [Fact]
        public void Register_EmptyFieldIsRefusedAndTheDialogStays()
        {
            // The config is captured first so the test can show that a refused OK leaves it
            // unchanged.
            var config = File.ReadAllText(Path.Combine(app.WorkDir, "config.json"));
            var dialog = app.Ui(() =>
            {
                // The form is shown without being modal, so the UI call returns and the test is
                // not blocked.
                var form = new RegisterForm();
                form.Show();
                app.Find<TextBox>(form, "textBox_token").Text = "";
                return form;
            });
            // The click is posted with BeginInvoke because the warning box it raises blocks the UI
            // thread. The test then waits for the box from its own thread.
            app.Form.BeginInvoke(new Action(() => app.Find<Button>(dialog, "button_OK").PerformClick()));

            Form warning = null;
            // The warning is found among the open forms by a type name containing "MessageBox".
            Assert.True(AppFixture.WaitFor(() => (warning = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name.Contains("MessageBox"))) != null, 10000));
            app.Ui(() => warning.Close());
            Assert.True(app.Ui(() => dialog.Visible));
            // A DialogResult of None means the dialog was not closed through OK.
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            Assert.Equal(config, File.ReadAllText(Path.Combine(app.WorkDir, "config.json")));
            app.Ui(() => dialog.Close());
        }

        [Fact]
        public void Register_WritesConfigKeepsHl7AndReconnectsAsTheNewDevice()
        {
            var dialog = app.OpenDialog<RegisterForm>("button_Register");
            app.Ui(() =>
            {
                // The dialog starts filled with the token currently in use.
                Assert.Equal(AppFixture.TokenA, app.Find<TextBox>(dialog, "textBox_token").Text);
                app.Find<TextBox>(dialog, "textBox_token").Text = AppFixture.TokenB;
                app.Find<Button>(dialog, "button_OK").PerformClick();
            });

            var config = JsonConvert.DeserializeObject<ConfigModel>(File.ReadAllText(Path.Combine(app.WorkDir, "config.json")));
            Assert.Equal(new[] { AppFixture.Api, AppFixture.Api, AppFixture.TokenB }, new[] { config.api_base, config.socket_base, config.token });
            // The HL7 lists set up earlier, two active and two passive entries, must survive
            // registration.
            Assert.Equal(new[] { 2, 2 }, new[] { config.hl7_mllp.active.Count, config.hl7_mllp.passive.Count });
            // The label changing to device B's name shows the program reconnected and fetched the
            // new device.
            Assert.True(AppFixture.WaitFor(() => app.Ui(() => app.Find<Label>(app.Form, "label_device_name_content").Text) == "X-Ray Room 2", 20000));
            // A ping with TokenB reaching one socket shows the live connection now belongs to
            // device B.
            Assert.True(AppFixture.WaitFor(() => Ping(AppFixture.TokenB, "as device B") == 1, 10000));
        }

        [Fact]
        public void Tray_CloseHidesClickShowsAndExitQuits()
        {
            // Closing the window hides it to the tray instead of ending the program.
            app.Ui(() => app.Form.Close());
            Assert.False(app.Ui(() => app.Form.Visible));
            // The tray handler is called through app.Call with a synthetic left click, which must
            // bring the window back.
            app.Ui(() => app.Call(app.Form, "NotifyIcon1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Assert.True(app.Ui(() => app.Form.Visible));
            app.Ui(() => app.Call(app.Form, "NotifyIcon1_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
            Assert.True(app.Ui(() => app.Member<ContextMenuStrip>(app.Form, "contextMenuStrip1").Visible));

            // Exit is posted with BeginInvoke because it ends the UI loop. Joining the UI thread
            // then confirms the program has shut down.
            app.Form.BeginInvoke(new Action(() => app.Member<ToolStripMenuItem>(app.Form, "exitToolStripMenuItem").PerformClick()));
            Assert.True(app.UiThread.Join(10000));
            // Once the program has quit, nothing listens on the passive port, so connecting to it
            // throws.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", AppFixture.PassivePort));
        }

        private int Ping(string token, string content) => (int)app.Send(HttpMethod.Post, "/test/ping", new { token, content })["sockets"];

        /// <summary>
        /// The message is framed for MLLP: it starts with \x0b, each segment ends in "\r", and it
        /// closes with \x1c followed by "\r". The id is placed in the MSH control-id field, which
        /// the ack echoes back.
        /// </summary>
        private static string Message(string id) => $"\x0bMSH|^~\\&|LAB|CLINIC|HIS|HOSP|20261214||ORU^R01|{id}|P|2.5\rPID|1||12345\r\x1c\r";

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads until the text ends with the MLLP end marker. A read that returns 0 bytes means
        /// the connection closed early, and that fails the test.
        /// </summary>
        private static string ReadMessage(NetworkStream stream)
        {
            var text = "";
            var buffer = new byte[4096];
            while (!text.EndsWith("\x1c\r"))
            {
                // ReadAsync with Wait gives each read a 10 s limit that does not depend on the
                // stream's own timeout.
                var read = stream.ReadAsync(buffer, 0, buffer.Length);
                Assert.True(read.Wait(10000), "no answer");
                Assert.NotEqual(0, read.Result);
                text += Encoding.ASCII.GetString(buffer, 0, read.Result);
            }
            return text;
        }

        // Sends the parts as separate writes and reads until the program closes the connection.
        private static string Exchange(params string[] parts)
        {
            using (var client = new TcpClient("127.0.0.1", AppFixture.PassivePort))
            {
                var stream = client.GetStream();
                foreach (var part in parts)
                {
                    Write(stream, part);
                    // The pause gives the program time to read each part before the next one is
                    // sent.
                    Thread.Sleep(300);
                }
                stream.ReadTimeout = 10000;
                // ReadToEnd only returns once the program closes its side, and ReadTimeout caps
                // each read at 10 s.
                return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
            }
        }
    }
}
