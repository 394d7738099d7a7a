/*
 * Maps Twitch Helix user data into the shared subscription model and pulls single values out of
 * Helix responses: the first user's Id and a paging cursor. Channel links are built from Login,
 * and Description fills both Title2 and UpdateChannel.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;

namespace Authenticate.Mappers
{
	public class TwitchMapper
	{
		private const string channelUrl = "https://www.twitch.tv/{0}";
		private const string channelVideosUrl = "https://www.twitch.tv/{0}/videos";
		public SubscribeDatumModel UserSubscribe(TwitchHelixUserDatumModel items)
		{
			return new SubscribeDatumModel()
			{
				DomainName = DomainType.Twitch,
				ChannelId = items.Id,
				Name = items.DisplayName,
				Title2 = items.Description,
				ImageUrl = items.ProfileImageUrl,
				ChannelLogin = items.Login,
				UpdateChannel = items.Description,
				IsStreamLive = items.Live,
				UrlChannelPage = string.Format(channelUrl, items.Login),
				UrlChannelVideos = string.Format(channelVideosUrl, items.Login),
			};
		}

		/// <summary>
		/// Reads only the first entry of Data; an empty Data throws instead of returning null.
		/// </summary>
		public string UserIdApp(TwitchHelixUserModel request)
        {
			return request.Data[0].Id;
        }

		public string GetCursorFromPaging(TwitchHelixPaginationModel paging)
		{
			return paging.Cursor;
		}
	}
}
