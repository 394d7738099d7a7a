/*
 * Plain holder for a user's id, name, link, image and locale strings, with no serialization
 * attributes.
 */
namespace Authenticate.Models
{
    public class UserInfos
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Link { get; set; }
        public string Image { get; set; }
        public string Locale { get; set; }
    }
}
