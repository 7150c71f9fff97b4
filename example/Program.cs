/*
 * Starts the program. It sets the invariant culture and picks the data folder, which can be
 * overridden with "--data PATH". It registers all scenes, loads scene index 0 and runs one frame.
 * Then each stdin line goes to a Runner until the game quits or input ends.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowerDefence");
            // Stops one short of the end, so a trailing "--data" with no value is ignored.
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--data") data = args[i + 1];
            Directory.CreateDirectory(data);
            Host.PersistentDataPath = data;
            Scenes.Register();
            SceneManager.LoadScene(0);
            Host.Frame();
            Runner runner = new Runner();
            string line;
            while (!Host.Quit && (line = Console.ReadLine()) != null)
                runner.Execute(line, Console.Out);
        }
    }
}
