/*
 * Identifies a comment or reply by id and list position, with optional text.
 */
namespace Authenticate.Models
{
	public class SettingCommentAndRepliesModel
	{
		public string Id { get; set; }
		public int IndexComment { get; set; }
		public int IndexReplie { get; set; }
		public string Text { get; set; }
		public bool IsComment { get; set; }
	}
}
