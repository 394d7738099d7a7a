using System;
using System.Collections.Generic;
using System.Linq;

namespace rallaLio.Models
{
    /// <summary>
    /// Reads a playlist in the M3U format: its addresses, and its name (#PLAYLIST)
    /// </summary>
    internal static class M3UParser
    {
        public static PlaylistImportData Parse(string text)
        {
            // Splitting on both CR and LF with empty entries removed handles CRLF and blank lines.
            // Every line is trimmed.
            var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim()).ToList();
            // The header must be the first non-blank line.
            if (lines.Count == 0 || !lines[0].StartsWith("#EXTM3U"))
                return null;

            // The first #PLAYLIST: line wins. Without one, the name is null.
            string name = lines.FirstOrDefault(line => line.StartsWith("#PLAYLIST:"))?.Substring("#PLAYLIST:".Length).Trim();
            // Every non-comment line is taken as an address unchecked. With none, the result is
            // null.
            List<string> urls = lines.Where(line => !line.StartsWith("#")).ToList();
            return urls.Count == 0 ? null : new PlaylistImportData(name, urls);
        }
    }
}
