using System;
using System.IO;
using System.Text.Json;

namespace NordaVia.Models
{
    /// <summary>
    /// The addresses the program talks to, read once at start from settings.json beside the executable.
    /// </summary>
    public class Settings
    {
        public string ServerListUrl { get; set; }
        public string NewsUrl { get; set; }
        public string SiteUrl { get; set; }
        public string SupportUrl { get; set; }
        public string ReportUrl { get; set; }

        public static Settings Load()
            => JsonSerializer.Deserialize<Settings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
    }
}
