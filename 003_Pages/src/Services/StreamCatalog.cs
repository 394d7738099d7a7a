using System;
using System.Collections.Generic;
using System.IO;
using rallaLio.Enums;

namespace rallaLio.Services;

/// <summary>
/// The formats of the streams the players know
/// </summary>
public class StreamCatalog {

	public static StreamCatalog Instance { get; } = new StreamCatalog();

	/// <summary>
	/// Keys are lowercase and carry the dot, as Path.GetExtension returns them.
	/// </summary>
	private readonly Dictionary<string, string> _formats = new() {
		[".m3u8"] = "hls",
		[".mpd"] = "dash",
		[".mp4"] = "mp4",
		[".webm"] = "webm",
		[".mp3"] = "mp3",
		[".m4a"] = "m4a",
	};

	/// <summary>
	/// The format of a stream's address, and the address; null when it is no stream
	/// </summary>
	public KeyValuePair<string, string>? Find(string value, ServicesEnum service) {
		// Only an absolute address counts; the extension comes from the path alone, lowercased, so
		// ".../B.MP4?x=1" gives "mp4".
		if (!Uri.TryCreate(value, UriKind.Absolute, out var uri) || !_formats.TryGetValue(Path.GetExtension(uri.AbsolutePath).ToLowerInvariant(), out var format))
			return null;
		return new KeyValuePair<string, string>(format, value);
	}
}
