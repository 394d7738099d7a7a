/*
 * Maps one Dailymotion following-list entry into the shared subscription model tagged
 * DomainType.Dailymotion, with Screenname filling Name, ChannelLogin and both channel links.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;

namespace Authenticate.Mappers
{
	public class DailymotionMapper
	{
		private const string channelUrl = "https://www.dailymotion.com/{0}";
		private const string channelVideosUrl = "https://www.dailymotion.com/{0}/videos";
		/// <summary>
		/// A null Screenname leaves both links ending at the site's slash, because string.Format
		/// writes a null argument as empty.
		/// </summary>
		public SubscribeDatumModel UserSubscribe(DailymotionUserFollowingList items)
		{
			return new SubscribeDatumModel()
			{
				DomainName = DomainType.Dailymotion,
				Name = items.Screenname,
				Title2 = items.Username,
				ImageUrl = items.Avatar80_Url,
				ChannelId = items.Id,
				ChannelLogin = items.Screenname,
				UrlChannelPage = string.Format(channelUrl, items.Screenname),
				UrlChannelVideos = string.Format(channelVideosUrl, items.Screenname),
			};
		}
	}
}
