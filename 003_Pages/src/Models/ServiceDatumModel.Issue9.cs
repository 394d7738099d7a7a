using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// What resolving an address finds of it: the id of its video, the extension that handles it, and what it holds
    /// </summary>
    public partial class ServiceDatumModel
    {
        public string VideoId { get; set; }

        public string Extension { get; set; }

        public SourceKindEnum Kind { get; set; }
    }
}
