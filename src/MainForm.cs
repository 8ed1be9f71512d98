/*
 * Runs a tray-resident client that relays HL7 traffic between TCP peers and WebSocket endpoints,
 * and receives worklist files over Socket.IO. MainForm_Load loads settings and config, shows
 * device info, connects Socket.IO, then starts the active bridge (outbound TCP clients) and the
 * passive bridge (local TCP listeners), each pairing every config entry with one WebSocket.
 * Background tasks share the MagicHelper lists and models, the captured client and stream per
 * entry, and IsAppExit as their stop flag. The Init* methods close and replace those lists, and
 * Button_Register_Click repeats the startup sequence after a teardown. All output goes through
 * ShowMessage, which also logs.
 */
using Newtonsoft.Json;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebSocketSharp;
using HBClient.Forms;
using HBClient.Models;
using HBClient.Helpers;
using HBClient.APIs;

namespace HBClient
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared stop flag: every background loop checks it, and MainForm_Closing uses it to
        /// choose between hiding to the tray and really shutting down.
        /// </summary>
        public bool IsAppExit { get; set; }
        /// <summary>
        /// Socket.IO connection to the server; ConnectAsync replaces it on each call.
        /// </summary>
        public SocketIO SocketClient { get; set; }

        /// <summary>
        /// Static lock that serializes log file appends across threads and guards additions to
        /// MagicHelper.ActiveSockets from the reconnect tasks.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Win32 import used by IsAppRunning to open a named mutex that marks a running instance.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInitialOwner, [MarshalAs(UnmanagedType.LPWStr)] string lpName);

        /// <summary>
        /// Win32 import that creates the named mutex when no instance holds it yet.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, [MarshalAs(UnmanagedType.LPWStr)] string lpName);

        public MainForm()
        {
            InitializeComponent();
            // IsAppExit is set before Close so MainForm_Closing does not cancel and hide, and the
            // tray icon is hidden so none lingers for the second instance.
            if (IsAppRunning("a9c34a364b324e64a504bbb74329a92d"))
            {
                IsAppExit = true;
                notifyIcon1.Visible = false;
                Close();
            }
        }

        /// <summary>
        /// Returns true when a mutex with the given name already exists. OpenMutex returns a zero
        /// handle when it cannot open one, and the method then creates the mutex and returns false.
        /// The handle from CreateMutex is neither stored nor closed, so the mutex lasts as long as
        /// the process and later launches find it.
        /// </summary>
        public static bool IsAppRunning(string assemblyName)
        {
            IntPtr hMutexOfEXE = OpenMutex(0x1F0001, false, assemblyName);
            if (hMutexOfEXE == IntPtr.Zero)
            {
                CreateMutex(IntPtr.Zero, false, assemblyName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Order matters: settings and config must be loaded before GetDeviceInfoAsync,
        /// ConnectToSocketAsync and the two HL7 bridges, because all of them read MagicHelper
        /// models.
        /// </summary>
        private async void MainForm_Load(object sender, EventArgs e)
        {
            // Errors are ignored here; log() creates its own monthly subfolder on every call
            // anyway.
            try{ Directory.CreateDirectory("./logs"); } catch(Exception) {}
            
            await LoadSettingsAsync();
            await LoadConfigAsync();
            await GetDeviceInfoAsync();

            await ConnectToSocketAsync();
            
            Hl7_active();
            Hl7_passive();

            // With no config file, the registration dialog opens automatically once everything
            // else has started.
            if (!File.Exists(MagicHelper.ConfigFilePath))
                button_Register.PerformClick();
        }

        /// <summary>
        /// Builds the tcp_keepalive structure for IOControlCode.KeepAliveValues: three 4-byte
        /// unsigned values, 12 bytes in all, holding on/off = 1, idle time = 10000 ms before the
        /// first probe, and probe interval = 500 ms.
        /// </summary>
        private byte[] GetKeepAliveData()
        {
            uint dummy = 0;
            byte[] inOptionValues = new byte[Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes((uint)1).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes((uint)10000).CopyTo(inOptionValues, Marshal.SizeOf(dummy));
            BitConverter.GetBytes((uint)500).CopyTo(inOptionValues, Marshal.SizeOf(dummy) * 2);
            return inOptionValues;
        }

        private void Hl7_active()
        {
            // Runs only when the config lists at least one active entry; with none, earlier active
            // sockets are not touched here.
            if (MagicHelper.ConfigModel.hl7_mllp != null
                && MagicHelper.ConfigModel.hl7_mllp.active != null
                && MagicHelper.ConfigModel.hl7_mllp.active.Any())
            {
                // Earlier active WebSockets and TCP clients are closed and their lists replaced
                // first. The new ActiveSockets list is also how older reconnect tasks learn they
                // are stale (see the general catch below).
                InitActiveWebSockets();
                InitActiveSockets();

                foreach (Active item in MagicHelper.ConfigModel.hl7_mllp.active)
                {
                    try
                    {
                        var ws = new WebSocket(item.ws_endpoint);
                        ws.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
                        // TLS 1.2 only, and a server certificate is accepted only when validation
                        // reports no policy errors.
                        ws.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => { return errors == SslPolicyErrors.None; };

                        // client and stream are captured by both the reconnect task and
                        // ws.OnMessage, so WebSocket traffic goes to whichever connection the task
                        // opened most recently; both stay null until the first connect.
                        TcpClient client = null;
                        NetworkStream stream = null;

                        Task.Run(async () =>
                        {
                            // remote_server is split as host:port, e.g. "lab:2575" gives host
                            // "lab" and port 2575; with no colon, parts.Length is 1 and no
                            // connection is ever attempted.
                            string[] parts = item.remote_server.Split(':');

                            while (!IsAppExit)
                            {
                                try
                                {
                                    // Create a TcpClient. Server IP + Port number
                                    if (parts.Length > 1)
                                    {
                                        // The previous connection is closed before a new TcpClient
                                        // is made, so each pass of the outer loop owns exactly one
                                        // connection.
                                        client?.Close();
                                        client = new TcpClient();
                                        client.Client.IOControl(IOControlCode.KeepAliveValues, GetKeepAliveData(), null);
                                        client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                                        // A non-numeric port makes int.Parse throw
                                        // FormatException. The client is not yet in ActiveSockets
                                        // at that point, so the general catch breaks the loop and
                                        // this entry's task ends.
                                        client.Connect(parts[0], int.Parse(parts[1]));
                                        // The client is added only after Connect succeeds, so the
                                        // list holds connected clients for InitActiveSockets to
                                        // close.
                                        lock (locker)
                                        {
                                            MagicHelper.ActiveSockets.Add(client);
                                        }

                                        ShowMessage($"[{item.desc}] Socket connected");

                                        // Get a stream to read data from the client
                                        stream = client.GetStream();

                                        while (!IsAppExit)
                                        {
                                            // Each read gets a fresh 64 KiB buffer. One read can
                                            // return part of a message or several messages, and
                                            // each chunk is forwarded as-is without reframing.
                                            var data = new byte[65536];

                                            // Read data from the client into the buffer
                                            var responseCount = await stream.ReadAsync(data, 0, data.Length);

                                            // Process only if there is a response.
                                            if (responseCount != 0)
                                            {
                                                try
                                                {
                                                    // ASCII decoding is used only for display and
                                                    // logging; the raw bytes are what get forwarded.
                                                    var message = Encoding.ASCII.GetString(data, 0, responseCount);
                                                    ShowMessage($"[{item.desc}] Socket: {message}");
                                                    log($"hl7-active-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                                                }
                                                catch (Exception) { }

                                                // When the WebSocket is not open at that moment, the
                                                // chunk is dropped rather than queued.
                                                if (ws != null && ws.IsAlive)
                                                {
                                                    // Take trims the unused buffer tail: a 300-byte read
                                                    // sends a 300-byte frame, not 65536 bytes.
                                                    var response = data.Take(responseCount).ToArray();
                                                    ws.Send(response);
                                                }
                                            }
                                            else
                                            {
                                                // A zero-byte read means the peer closed. The next
                                                // ReadAsync on the disposed stream throws
                                                // ObjectDisposedException, which is an
                                                // InvalidOperationException, so the catch below
                                                // waits RetryTime and the outer loop reconnects.
                                                client.Close();
                                            }

                                            data = null;
                                        }
                                    }
                                }
                                catch (SocketException)
                                {
                                    // Covers failed connects and network errors: report, wait
                                    // RetryTime, then the outer loop tries again.
                                    ShowMessage($"[{item.desc}] Socket closed, trying to reconnect");
                                    await Task.Delay(MagicHelper.RetryTime);
                                }
                                catch (IOException)
                                {
                                    ShowMessage($"[{item.desc}] Socket closed, trying to reconnect");
                                    await Task.Delay(MagicHelper.RetryTime);
                                }
                                catch (InvalidOperationException)
                                {
                                    ShowMessage($"[{item.desc}] Socket closed, trying to reconnect");
                                    await Task.Delay(MagicHelper.RetryTime);
                                }
                                catch (Exception ex)
                                {
                                    // Any other exception ends this task only when client is
                                    // absent from the current ActiveSockets list, as after
                                    // InitActiveSockets replaced it. Otherwise the task reports
                                    // the error and loops again with no delay.
                                    if (!MagicHelper.ActiveSockets.Any(x => x == client))
                                        break;
                                    ShowMessage($"{ex.Message}");
                                }
                            }
                        });

                        // Reports the WebSocket connection, including each reconnect made by the
                        // watchdog below.
                        ws.OnOpen += new EventHandler((sender, e) =>
                        {
                            ShowMessage($"[{item.desc}] WebSocket connected");
                        });
                        ws.OnMessage += new EventHandler<MessageEventArgs>((sender, e) =>
                        {
                            if (e.IsText)
                            {
                                string message = e.Data;
                                ShowMessage($"[{item.desc}] WebSocket: {message}");

                                // Writes only while the task holds a connected client; otherwise
                                // the text is shown but neither logged nor sent.
                                if (stream != null && client.Connected)
                                {
                                    try
                                    {
                                        log($"hl7-active-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                                    }
                                    catch (Exception) { }

                                    // Text frames are re-encoded as ASCII, so any non-ASCII
                                    // character reaches the TCP peer as '?'.
                                    var data = Encoding.ASCII.GetBytes(message);
                                    stream.Write(data, 0, data.Length);
                                }
                            }
                            else if (e.IsBinary)
                            {
                                var data = e.RawData;
                                if (stream != null && client.Connected)
                                {
                                    
                                    try
                                    {
                                        string message = Encoding.ASCII.GetString(data, 0, data.Length);
                                        ShowMessage($"[{item.desc}] WebSocket: {message}");
                                        log($"hl7-active-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                                    }
                                    catch (Exception) { }
                                    
                                    // Binary frames are written byte for byte, with no conversion.
                                    stream.Write(data, 0, data.Length);
                                }
                            }
                        });

                        // ConnectAsync does not block; success is reported through OnOpen, and
                        // failure is handled by the watchdog task.
                        ws.ConnectAsync();
                        MagicHelper.ActiveWebSockets.Add(ws);

                        // Watchdog: waits 1 s so the first connect can finish, then checks every
                        // RetryTime and reconnects a dead WebSocket, until IsAppExit is set.
                        Task.Run(async () =>
                        {
                            await Task.Delay(1000);
                            while (!IsAppExit)
                            {
                                try
                                {
                                    if (!ws.IsAlive)
                                    {
                                        ShowMessage($"[{item.desc}] WebSocket closed, trying to reconnect");
                                        ws.ConnectAsync();
                                    }
                                }
                                catch (Exception) { }

                                await Task.Delay(MagicHelper.RetryTime);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failure while setting up one entry, such as an invalid ws_endpoint, is
                        // shown, and the loop moves on to the next entry.
                        ShowMessage($"{ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Appends a time-stamped block to a log file. Callers put the hour in the file name, so
        /// each kind of log rolls over hourly inside a per-month folder.
        /// </summary>
        private static void log(string path, string message)
        {
            try{
                var dirName = $"./logs/{DateTime.Now:yyyyMM}";
                Directory.CreateDirectory(dirName);
                
                // The lock keeps concurrent writers from interleaving blocks in the same file; any
                // I/O failure is swallowed.
                lock(locker)
                {
                    File.AppendAllText(dirName + "/" + path, $"============== {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} ==============\n{message}\n");
                }
            }catch(Exception) {}
        }

        /// <summary>
        /// Passive bridge: for each configured entry, listens for TCP clients, reads one complete
        /// message per connection, sends it to the paired WebSocket, and writes the WebSocket's
        /// reply back to that connection before closing it.
        /// </summary>
        private void Hl7_passive()
        {
            if (MagicHelper.ConfigModel.hl7_mllp != null
                && MagicHelper.ConfigModel.hl7_mllp.passive != null
                && MagicHelper.ConfigModel.hl7_mllp.passive.Any())
            {
                // As in Hl7_active, earlier passive WebSockets, clients and listeners are stopped
                // and their lists replaced before new ones start.
                InitPassiveWebSockets();
                InitPassiveSockets();

                foreach (Passive item in MagicHelper.ConfigModel.hl7_mllp.passive)
                {
                    var ws = new WebSocket(item.ws_endpoint);
                    ws.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
                    ws.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => { return errors == SslPolicyErrors.None; };

                    // Shared reply target: set only when a message is forwarded (see below) and
                    // read by ws.OnMessage.
                    TcpClient client = null;
                    NetworkStream stream = null;

                    // Listens on all local interfaces at listen_port. A non-numeric port makes
                    // int.Parse throw, and this method does not catch that, so later passive
                    // entries are not started.
                    var listener = new TcpListener(int.Parse(item.listen_port));
                    listener.Start();
                    // Registered so InitPassiveSockets can stop it.
                    MagicHelper.Listeners.Add(listener);

                    ShowMessage($"[{item.desc}] Socket Server started");

                    // Accept loop: AcceptTcpClient blocks until a client arrives, and each client
                    // is handed to its own task so the next one can be accepted at once.
                    Task.Run(() =>
                    {
                        while (!IsAppExit)
                        {
                            try
                            {
                                client = listener.AcceptTcpClient();
                                MagicHelper.PassiveSockets.Add(client);
                                // The shared client is overwritten by the next accept, so the read
                                // task works on its own copy.
                                var connection = client;

                                ShowMessage($"[{item.desc}] Client connected");

                                // Caps one message at 50 MiB (52428800 bytes) and reads in 1 MiB
                                // chunks.
                                var maxMessageSize = 1024 * 1024 * 50;
                                var bufferSize = 1024 * 1024;

                                Task.Run(async () =>
                                {
                                    var buffer = new byte[bufferSize];
                                    try
                                    {
                                        var connectionStream = connection.GetStream();
                                        using (var memoryStream = new MemoryStream())
                                        {
                                            // Accumulates reads until the message trailer arrives,
                                            // the size cap is exceeded, or IsAppExit is set.
                                            while (true)
                                            {
                                                int valuesCount = await connectionStream.ReadAsync(buffer, 0, buffer.Length);
                                                // A zero-byte read means the peer closed before a
                                                // complete message; the throw sends control to the
                                                // catch, which closes the connection and logs.
                                                if(valuesCount == 0)
                                                {
                                                    throw new Exception("File size over 100MB");
                                                }
                                                memoryStream.Write(buffer, 0, valuesCount);

                                                // ToArray copies everything received so far on each
                                                // read, only to inspect the last two bytes.
                                                var received = memoryStream.ToArray();
                                                // Stops at the bytes 0x1C then 0x0D, which end a
                                                // block in HL7 MLLP framing. A buffer of exactly two
                                                // bytes is not treated as complete, because Length
                                                // must exceed 2.
                                                if (received.Length > 2 && received[received.Length - 2] == 0x1C && received[received.Length - 1] == 0x0D)
                                                {
                                                    break;
                                                }

                                                // The cap is checked after the trailer test, so a
                                                // message that completes on the read that crosses 50
                                                // MiB is still accepted.
                                                if(memoryStream.Length > maxMessageSize)
                                                {
                                                    log($"hl7-passive-{DateTime.Now:yyyyMMdd-HH}.txt", $"File size over 100MB");
                                                    throw new Exception($"File size over {maxMessageSize/1024/1024}MB");
                                                }

                                                if(IsAppExit){
                                                    break;
                                                }
                                            }
                                            
                                            try{
                                                // The whole accumulated message, including any MLLP
                                                // framing bytes, is decoded for display and logging
                                                // only.
                                                var message = Encoding.ASCII.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
                                                ShowMessage($"[{item.desc}] Socket: {message}");
                                                
                                                log($"hl7-passive-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                                            } catch(Exception) {}
                                            
                                            // Only a forwarded message makes this connection the
                                            // reply target, so the next WebSocket reply goes to
                                            // whichever connection forwarded most recently. If the
                                            // WebSocket is down, the connection is closed without
                                            // a reply.
                                            if(ws != null && ws.IsAlive)
                                            {
                                                client = connection;
                                                stream = connectionStream;
                                                ws.Send(memoryStream.ToArray());
                                            }
                                            else
                                                connection.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure in this connection's task closes only this
                                        // connection; the stack trace goes to the error log.
                                        connection.Close();
                                        log($"hl7-error-{DateTime.Now:yyyyMMdd-HH}.txt", $"Passive task run Exception:{ex.StackTrace}");
                                        Console.WriteLine("Get Exception. error" + ex.StackTrace);
                                    }
                                });
                            }
                            catch (IOException)
                            {
                                Console.WriteLine("Client disconnected");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine($"{ex.Message}");
                            }
                        }
                    });

                    ws.OnOpen += new EventHandler((sender, e) =>
                    {
                        ShowMessage($"[{item.desc}] WebSocket connected");
                    });
                    // Each reply is written to the current reply target, which is then closed, so
                    // one forwarded request gets one reply. A reply arriving with no connected
                    // target is only shown and logged.
                    ws.OnMessage += new EventHandler<MessageEventArgs>(async (sender, e) =>
                    {
                        if (e.IsText)
                        {
                            string message = e.Data;
                            ShowMessage($"[{item.desc}] WebSocket: {message}");

                            try{
                                log($"hl7-passive-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                            } catch(Exception) {}

                            if (stream != null && client.Connected)
                            {
                                var data = Encoding.ASCII.GetBytes(message);
                                await stream.WriteAsync(data, 0, data.Length);
                                // After Close, client.Connected is false, so a second reply is not
                                // written to the same connection.
                                client.Close();
                            }
                        }
                        else if (e.IsBinary)
                        {
                            var data = e.RawData;
                            try{
                                string message = Encoding.ASCII.GetString(data, 0, data.Length);
                                ShowMessage($"[{item.desc}] WebSocket: {message}");
                                
                                log($"hl7-passive-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
                            } catch(Exception) {}

                            if (stream != null && client.Connected)
                            {
                                await stream.WriteAsync(data, 0, data.Length);
                                client.Close();
                            }
                        }
                    });

                    // Same non-blocking connect, registration and watchdog pattern as the active
                    // bridge.
                    ws.ConnectAsync();
                    MagicHelper.PassiveWebSockets.Add(ws);

                    Task.Run(async () =>
                    {
                        await Task.Delay(1000);
                        while (!IsAppExit)
                        {
                            try
                            {
                                if (!ws.IsAlive)
                                {
                                    ShowMessage($"[{item.desc}] WebSocket closed, trying to reconnect");
                                    ws.ConnectAsync();
                                }
                            }
                            catch (Exception)
                            {

                            }

                            await Task.Delay(MagicHelper.RetryTime);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Ensures MagicHelper.SettingModel is set. With no settings file, it writes a default that
        /// uses the Desktop as the worklist folder and no execution file.
        /// </summary>
        private async Task LoadSettingsAsync()
        {
            if (!File.Exists(MagicHelper.SettingsFilePath))
            {
                var settings = new SettingModel
                {
                    worklist_folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    execution_file = null
                };

                await Task.Run(() =>
                {
                    File.WriteAllText(MagicHelper.SettingsFilePath, JsonConvert.SerializeObject(settings, Formatting.Indented));
                    MagicHelper.SettingModel = settings;
                });
            }
            else
            {
                try
                {
                    // If reading or parsing fails, a warning is shown and SettingModel keeps
                    // whatever value it had before.
                    await Task.Run(() => { MagicHelper.SettingModel = JsonConvert.DeserializeObject<SettingModel>(File.ReadAllText(MagicHelper.SettingsFilePath)); });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Load Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// A missing config file leaves MagicHelper.ConfigModel unchanged; a file that cannot be
        /// read or parsed shows a warning.
        /// </summary>
        private async Task LoadConfigAsync()
        {
            try
            {
                if (File.Exists(MagicHelper.ConfigFilePath))
                    await Task.Run(() => { MagicHelper.ConfigModel = JsonConvert.DeserializeObject<ConfigModel>(File.ReadAllText(MagicHelper.ConfigFilePath)); });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private async Task GetDeviceInfoAsync()
        {
            // Labels are reset first, so stale values do not remain when no request is made or the
            // request fails.
            label_device_id_content.Text = "---";
            label_device_name_content.Text = "---";
            label_device_customer_content.Text = "---";
            label_device_branch_content.Text = "---";

            // api_base, socket_base and token must all be non-empty; otherwise no request is sent
            // and the labels stay "---".
            if ((!string.IsNullOrEmpty(MagicHelper.ConfigModel.api_base))
                && (!string.IsNullOrEmpty(MagicHelper.ConfigModel.socket_base))
                && (!string.IsNullOrEmpty(MagicHelper.ConfigModel.token)))
            {
                // DeviceAPI returns a success flag with the body; on failure the body itself is
                // shown as the warning text.
                var (isSuccessful, content) = await DeviceAPI.GetAsync();
                if (isSuccessful)
                {
                    try
                    {
                        MagicHelper.DeviceModel = JsonConvert.DeserializeObject<DeviceModel>(content);
                        label_device_id_content.Text = MagicHelper.DeviceModel.id;
                        label_device_name_content.Text = MagicHelper.DeviceModel.name;
                        label_device_customer_content.Text = MagicHelper.DeviceModel.customer;
                        label_device_branch_content.Text = MagicHelper.DeviceModel.branch;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Device Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(content, "Device Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// After a successful registration dialog, tears down every bridge, waits for background
        /// loops to stop, then runs the startup sequence again.
        /// </summary>
        private async void Button_Register_Click(object sender, EventArgs e)
        {
            RegisterForm registerForm = new RegisterForm();
            registerForm.ShowDialog();
            if (registerForm.DialogResult == DialogResult.OK)
            {
                InitActiveWebSockets();
                InitActiveSockets();
                InitPassiveWebSockets();
                InitPassiveSockets();
                
                ShowMessage("Please wait while registering...");
                button_Register.Enabled = false;
                // IsAppExit stays raised for 4 seconds so every loop sees it on its next pass and
                // ends; the sockets closed above make blocked reads and accepts return or throw so
                // they reach that check. The disabled button prevents a second restart during the
                // wait.
                IsAppExit = true;
                await Task.Delay(4000);
                IsAppExit = false;
                button_Register.Enabled = true;

                // LoadConfigAsync is not called again, so these steps use MagicHelper.ConfigModel
                // as it stands after the dialog.
                await GetDeviceInfoAsync();
                await ConnectToSocketAsync();
                Hl7_active();
                Hl7_passive();
            }
        }

        /// <summary>
        /// Connects Socket.IO only when api_base, socket_base and token are all set; any connection
        /// error is shown as a warning instead of being thrown.
        /// </summary>
        private async Task ConnectToSocketAsync()
        {
            try
            {
                if ((!string.IsNullOrEmpty(MagicHelper.ConfigModel.api_base))
                    && (!string.IsNullOrEmpty(MagicHelper.ConfigModel.socket_base))
                    && (!string.IsNullOrEmpty(MagicHelper.ConfigModel.token)))
                {
                    await ConnectAsync();
                    ShowMessage("Connection successful.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Socket Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private async Task ConnectAsync()
        {
            // An existing connected client is disconnected first, so a reconnect does not leave
            // two live connections with the same handlers.
            if (SocketClient != null && SocketClient.Connected)
            {
                await SocketClient.DisconnectAsync();
            }

            // The library is asked to reconnect by itself after drops.
            SocketClient = new SocketIO(MagicHelper.ConfigModel.socket_base, new SocketIOOptions()
            {
                Reconnection = true
            });
            // Stores the latest ping result for other code and shows its time and content.
            SocketClient.On("worklist.ping", response =>
            {
                MagicHelper.WorklistPingResult = response.GetValue<WorklistPingResult>();
                ShowMessage($"({MagicHelper.WorklistPingResult.created_at:yyyy/MM/dd HH:mm:ss}) {MagicHelper.WorklistPingResult.content}");
            });
            SocketClient.On("worklist.update", async response =>
            {
                var result = response.GetValue<FileModel>();
                // The report call is made before any file is written, and its failure only shows a
                // warning; the files are still written.
                var (isSuccessful, content) = await ReportAPI.PutAsync(result.id);
                if (!isSuccessful)
                    MessageBox.Show(content, "Update File", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                foreach (MyFile item in result.files)
                {
                    // Files are written one at a time on the thread pool; a failure on one file
                    // shows a warning and the loop continues with the next.
                    await Task.Run(() =>
                    {
                        try
                        {
                            var bytes = Convert.FromBase64String(item.content);
                            var path = Path.Combine(MagicHelper.SettingModel.worklist_folder, item.filename);
                            // Path guard: both paths are made absolute and a separator is appended
                            // to the folder. For folder C:\W, filename "..\a.hl7" resolves to
                            // C:\a.hl7, which does not start with "C:\W\", so it is rejected; the
                            // trailing separator also keeps "C:\W2\a" from matching.
                            var folder = Path.GetFullPath(string.IsNullOrEmpty(MagicHelper.SettingModel.worklist_folder) ? "." : MagicHelper.SettingModel.worklist_folder);
                            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                folder += Path.DirectorySeparatorChar;
                            if (!Path.GetFullPath(path).StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                                throw new InvalidOperationException($"Invalid file name: {item.filename}");
                            File.WriteAllBytes(path, bytes);
                            ShowMessage($"({result.created_at:yyyy/MM/dd HH:mm:ss}) Write file to {path}");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Update File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    });
                }

                // After all files are handled, the configured program is started with the optional
                // arguments, only if that file exists.
                if (!string.IsNullOrEmpty(MagicHelper.SettingModel.execution_file) && File.Exists(MagicHelper.SettingModel.execution_file))
                {
                    var args = string.IsNullOrEmpty(MagicHelper.SettingModel.execute_arguments) ? string.Empty : MagicHelper.SettingModel.execute_arguments;
                    Process.Start(MagicHelper.SettingModel.execution_file, args);
                }
            });
            // Sends the device token each time the client raises OnConnected.
            SocketClient.OnConnected += async (sender, e) =>
            {
                await SocketClient.EmitAsync("device.init", new TokenModel { token = MagicHelper.ConfigModel.token });
            };
            await SocketClient.ConnectAsync();
        }

        /// <summary>
        /// Logs the message, then uses Invoke to update the box on the UI thread. Invoke waits, so
        /// a background caller blocks until the text is applied; new messages are prepended, so the
        /// newest is on top.
        /// </summary>
        private void ShowMessage(string message)
        {
            try{
                log($"hl7-console-{DateTime.Now:yyyyMMdd-HH}.txt", message ?? "");
            } catch(Exception) {}
            
            Invoke(new MethodInvoker(() =>
            {
                richTextBox_server_message.Text = $"{message}\n" + richTextBox_server_message.Text;
            }));
        }

        private void Button_settings_Click(object sender, EventArgs e)
        {
            SettingsForm settingsForm = new SettingsForm();
            settingsForm.ShowDialog();
        }

        /// <summary>
        /// Because each message is prepended as "text\n", the content ends in "\n" and Split
        /// returns one extra empty piece, which the +1 accounts for. With N messages there are N+1
        /// pieces, so trimming starts when N exceeds MessageMaxLines, and the first
        /// MessageKeepLines pieces (the newest) are kept.
        /// </summary>
        private void RichTextBox_server_message_TextChanged(object sender, EventArgs e)
        {
            var lines = richTextBox_server_message.Text.Split('\n');
            if (lines.Length > MagicHelper.MessageMaxLines + 1)
            {
                // Clear and AppendText raise TextChanged again, but the shorter text does not pass
                // the limit.
                richTextBox_server_message.Clear();
                for (var i = 0; i < MagicHelper.MessageKeepLines; i++)
                    richTextBox_server_message.AppendText(lines[i] + "\n");
            }
        }

        /// <summary>
        /// Starts closing each active WebSocket without waiting, then swaps in a new list rather
        /// than clearing the old one; the watchdog tasks still hold their own WebSocket and stop
        /// only when IsAppExit is set.
        /// </summary>
        private void InitActiveWebSockets()
        {
            foreach (var ws in MagicHelper.ActiveWebSockets)
            {
                try
                {
                    ws.CloseAsync();
                }
                catch (Exception) { }
            }
            MagicHelper.ActiveWebSockets = new List<WebSocket>();
        }

        /// <summary>
        /// Closes every active TCP client and swaps in a new list; the reconnect tasks test
        /// membership in this new list to decide whether to end.
        /// </summary>
        private void InitActiveSockets()
        {
            foreach (var socket in MagicHelper.ActiveSockets)
            {
                try
                {
                    socket?.Close();
                }
                catch (Exception) { }
            }
            MagicHelper.ActiveSockets = new List<TcpClient>();
        }

        /// <summary>
        /// Same close-and-replace step for the passive WebSockets.
        /// </summary>
        private void InitPassiveWebSockets()
        {
            foreach (var ws in MagicHelper.PassiveWebSockets)
            {
                try
                {
                    ws.CloseAsync();
                }
                catch (Exception) { }
            }
            MagicHelper.PassiveWebSockets = new List<WebSocket>();
        }

        /// <summary>
        /// Closes accepted connections and stops listeners, so blocked accepts and reads are
        /// interrupted, then replaces both lists.
        /// </summary>
        private void InitPassiveSockets()
        {
            foreach (var socket in MagicHelper.PassiveSockets)
            {
                try
                {
                    socket?.Close();
                }
                catch (Exception) { }
            }
            foreach (var listener in MagicHelper.Listeners)
            {
                try
                {
                    listener?.Stop();
                }
                catch (Exception) { }
            }
            MagicHelper.PassiveSockets = new List<TcpClient>();
            MagicHelper.Listeners = new List<TcpListener>();
        }

        /// <summary>
        /// Without IsAppExit, closing only hides the form to the tray and the bridges keep running;
        /// with it, the tray icon is removed and every socket and listener is closed.
        /// </summary>
        private void MainForm_Closing(object sender, FormClosingEventArgs e)
        {
            if (!IsAppExit)
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
                Hide();
            }
            else
            {
                notifyIcon1.Visible = false;
                InitActiveWebSockets();
                InitActiveSockets();
                InitPassiveWebSockets();
                InitPassiveSockets();
            }
        }

        /// <summary>
        /// Left click restores the hidden form; right click opens the Exit menu.
        /// </summary>
        private void NotifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Show();
                WindowState = FormWindowState.Normal;
            }
            else if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show();
            }
        }

        /// <summary>
        /// Sets IsAppExit first so MainForm_Closing performs the real shutdown instead of hiding.
        /// </summary>
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IsAppExit = true;
            Close();
        }
    }

}
