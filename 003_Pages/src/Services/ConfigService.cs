using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Services;

/// <summary>
/// Tells, from what a web player requests, the stream of the item it plays
/// </summary>
public class ConfigService {

	private static readonly string[] StreamExtensions = { ".m3u8", ".mpd", ".mp4", ".webm", ".mp3", ".m4a" };

	/// <summary>
	/// A requested address that is a stream becomes the item's link and what it plays
	/// </summary>
	public Task<VideoMetadataModel> SearchIt(string uri, VideoMetadataModel metadata) {
		// Only the path's extension counts, lower-cased, so a query does not hide it:
		// "/live/index.M3U8?t=1" matches.
		if (Uri.TryCreate(uri, UriKind.Absolute, out var address) && StreamExtensions.Contains(Path.GetExtension(address.AbsolutePath).ToLowerInvariant())) {
			metadata.Link = uri;
			metadata.VideoResourceUri = new[] { uri };
			// An empty array, not null, when there is no separate audio.
			metadata.AudioResourceUri = new string[0];
		}
		// An address that is not a stream returns the metadata unchanged.
		return Task.FromResult(metadata);
	}

	/// <summary>
	/// The item once the page is loaded: played by the stream player when a stream was found, by none otherwise
	/// </summary>
	public Task<VideoMetadataModel> ValidateIt(VideoMetadataModel metadata) {
		// 0 when no stream was found, 1 otherwise.
		metadata.PlayerService = metadata.Link is null ? 0 : 1;
		return Task.FromResult(metadata);
	}
}
