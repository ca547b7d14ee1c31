using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does Unity's part. Starts the game-server stand-in, builds the loading scene,
    /// registers the level scene, steps frames until login has finished and the main panel is up,
    /// and prints the log. The prefs and the saved profile stay in the data folder (the first
    /// argument, or archery-example under the temp folder), so a second run starts from them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "archery-example");
            using (GameServer server = GameServer.Start())
            {
                EngineHost.Reset(folder);
                EngineHost.UrlMap["http://127.0.0.1/"] = server.BaseUrl;
                EngineHost.RegisterScene("level", () => LevelScene.Build());
                LoadingScene.Popups();
                LoadingScene.Build(server.BaseUrl);

                bool up = EngineHost.RunUntil(() => UIManager.instance != null && UIManager.instance.mainPanel.activeInHierarchy, 30f);
                EngineHost.Run(1f);
                System.Console.WriteLine(up ? "Main panel is up after " + Time.frameCount + " frames (level " + GameController.instance.level
                    + ", gold " + GameController.instance.gold + ", user " + Casual.LoginDataManager.GetInstance().getUserId() + ")."
                    : "The main panel did not come up.");
                return up ? 0 : 1;
            }
        }
    }
}
