using Authenticate.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// A service the main page can show an item for, with the path data of its icon
    /// </summary>
    public class ServicesAvailableModel
    {
        public DomainType Domain { get; set; }

        public bool IsEnabled { get; set; }

        public string Icon { get; set; }
    }
}
