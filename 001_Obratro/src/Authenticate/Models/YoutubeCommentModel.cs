using System.Collections.ObjectModel;

namespace Authenticate.Models
{
    /// <summary>
    /// The comments of one video loaded so far, and where the next page starts
    /// </summary>
    public class YoutubeCommentModel
    {
        public string VideoId { get; set; }
        public string PageToken { get; set; }
        public bool OrderByTime { get; set; }
        public ulong ItemTotal { get; set; }
        public ObservableCollection<YoutubeCommentDatumModel> Items { get; set; } = new();
    }
}
