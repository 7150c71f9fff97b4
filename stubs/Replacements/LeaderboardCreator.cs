// Replacement for the Dan leaderboard package (online leaderboard server): local boards, one per key, kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Dan.Models
{
    public struct Entry
    {
        public string Username;
        public int Score;
    }
}

namespace Dan.Main
{
    using Dan.Models;

    public static class LeaderboardCreator
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        private static string FilePath => Path.Combine(Application.persistentDataPath, "leaderboards.json");

        private static Dictionary<string, List<Entry>> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, List<Entry>>>(File.ReadAllText(FilePath), options)
            : new Dictionary<string, List<Entry>>();

        /// <summary>
        /// The callback runs from the local file before this method returns. The package instead
        /// calls it later, once its web request to the server completes.
        /// </summary>
        public static void GetLeaderboard(string publicKey, Action<Entry[]> callback)
        {
            Load().TryGetValue(publicKey, out List<Entry> board);
            callback((board ?? new List<Entry>()).OrderByDescending(e => e.Score).ToArray());
        }

        public static void UploadNewEntry(string publicKey, string username, int score, Action<bool> callback)
        {
            Dictionary<string, List<Entry>> boards = Load();
            if (!boards.TryGetValue(publicKey, out List<Entry> board)) boards[publicKey] = board = new List<Entry>();
            board.Add(new Entry { Username = username, Score = score });
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(boards, options));
            callback(true);
        }
    }
}
