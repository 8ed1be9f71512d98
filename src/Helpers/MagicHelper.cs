/*
 * Static state shared across the program. It holds the config and settings file paths, the loaded
 * ConfigModel and SettingModel, the current device and worklist ping result, lists of open TCP
 * clients, WebSockets and listeners, and three numeric tuning values. The forms read and replace
 * these models, and HttpHelper reads api_base and token from ConfigModel on every request.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using WebSocketSharp;
using HBClient.Models;

namespace HBClient.Helpers
{
    public static class MagicHelper
    {
        /// <summary>
        /// Both paths are relative, so they resolve against the process's current directory, not
        /// the executable's folder.
        /// </summary>
        public static string ConfigFilePath { get; } = "./config.json";
        public static string SettingsFilePath { get; } = "./settings.json";

        /// <summary>
        /// ConfigModel and SettingModel start as empty objects whose fields are null until
        /// something assigns them.
        /// </summary>
        public static ConfigModel ConfigModel { get; set; } = new ConfigModel();
        public static SettingModel SettingModel { get; set; } = new SettingModel();
        /// <summary>
        /// DeviceModel and WorklistPingResult have no initializer and stay null until assigned.
        /// </summary>
        public static DeviceModel DeviceModel { get; set; }
        public static WorklistPingResult WorklistPingResult { get; set; }

        /// <summary>
        /// Each list starts empty; the properties are settable, so any holder of a list reference
        /// can lose it when the property is replaced.
        /// </summary>
        public static List<TcpClient> ActiveSockets { get; set; } = new List<TcpClient>();
        public static List<WebSocket> ActiveWebSockets { get; set; } = new List<WebSocket>();
        public static List<TcpClient> PassiveSockets { get; set; } = new List<TcpClient>();
        public static List<WebSocket> PassiveWebSockets { get; set; } = new List<WebSocket>();
        public static List<TcpListener> Listeners { get; set; } = new List<TcpListener>();

        public static int RetryTime { get; set; } = 3000;
        public static int MessageMaxLines { get; set; } = 200;
        public static int MessageKeepLines { get; set; } = 100;
    }
}
