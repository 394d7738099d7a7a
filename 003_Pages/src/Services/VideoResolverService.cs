using System.Threading.Tasks;
using rallaLio.ExtensionMethods;
using rallaLio.Enums;
using rallaLio.Models;

namespace rallaLio.Services;

/// <summary>
/// The id of the video that a web player's request names
/// </summary>
public class VideoIdParser {

	public string Parse(string uri) => uri.GetPlaylistIdFromFullUrl();
}

/// <summary>
/// A video id, and the request of the web player that named it
/// </summary>
public record VideoQueryModel(string VideoId, string Referer);

/// <summary>
/// The YouTube video of a video id that a web player named
/// </summary>
public class VideoResolverService {

	/// <summary>
	/// Nothing is looked up: the datum is built from the query alone, and the task comes back
	/// already completed, so awaiting it never yields.
	/// </summary>
	public Task<ServiceDatumModel> ResolveAsync(VideoQueryModel query) {
		var datum = new ServiceDatumModel(ServicesEnum.YOUTUBE, FileEnum.EMBED, query.VideoId, query.Referer, null) { VideoId = query.VideoId };
		return Task.FromResult(datum);
	}
}
