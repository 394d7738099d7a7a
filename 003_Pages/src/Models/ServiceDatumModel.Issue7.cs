using rallaLio.Enums;

namespace rallaLio.Models
{
    public partial class ServiceDatumModel
    {
        /// <summary>Whether the service may be played and searched</summary>
        public ServiceStateEnum STATE { get; set; }
    }
}
