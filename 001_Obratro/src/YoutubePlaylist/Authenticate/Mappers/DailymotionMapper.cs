using Authenticate.Models;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;

namespace Authenticate.Mappers
{
	public class DailymotionMapper
	{
		private const string channelUrl = "https://www.dailymotion.com/{0}";
		private const string channelVideosUrl = "https://www.dailymotion.com/{0}/videos";
		public SubscribeDatumModel UserSubscribe(DailymotionUserFollowingList items)
		{
			return new SubscribeDatumModel()
			{
				HostType = "Dailymotion",
				Title = items.Screenname,
				Title2 = items.Name,
				Thumbnail = items.Avatar120,
				Channel = items.Screenname,
				UrlChannel = string.Format(channelUrl, items.Screenname),
				UrlChannelVideos = string.Format(channelVideosUrl, items.Screenname),
			};
		}
	}
}
