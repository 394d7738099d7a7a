/*
 * Plain holder for a YouTube channel's profile display values; counts and level are kept as
 * strings, ShowUserLevel is a separate flag, and no property raises change notification.
 */
using System.Net.Http;
using System.Web;
using System.ComponentModel;
using Google.Apis.YouTube.v3.Data;
using Google.Apis.YouTube.v3;

namespace Authenticate.Models
{
	public class YoutubeChannelResourceModel
	{
		public string UserId { get; set; }
		public string BackgroundChannel { get; set; }
		public string ImageUrl { get; set; }
		public string Name { get; set; }
		public string UserLevel { get; set; }
		public bool ShowUserLevel { get; set; }
		public string FollowTotal { get; set; }
		public string ViewsTotal { get; set; }
		public string Description { get; set; }
	}
}
