using Authenticate.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// An account the user has linked to the app
    /// </summary>
    public class AccountModel
    {
        public DomainType Domain { get; set; }

        public string UserName { get; set; }
    }
}
