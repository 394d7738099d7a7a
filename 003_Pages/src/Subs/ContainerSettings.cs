namespace uPlayer.Subs
{
    /// <summary>
    /// An add-on of the app in the Microsoft Store, and whether the user owns it
    /// </summary>
    public class StoreItem<TId, TActive>
    {
        public TId StoreId { get; set; }

        public TActive IsActive { get; set; }
    }

    /// <summary>
    /// The add-ons the app sells; none is active until the Store's licence says so
    /// </summary>
    public sealed class ContainerSettings
    {
        public static ContainerSettings Instance { get; } = new ContainerSettings();

        public StoreItem<string, bool> Pro { get; } = new() { StoreId = "<store-id-pro>" };

        public StoreItem<string, bool> LilBuy { get; } = new() { StoreId = "<store-id-lilbuy>" };
    }

    /// <summary>
    /// Whether the user's session of the partner service (Bright Data) is on
    /// </summary>
    public sealed class AccountSession
    {
        public static AccountSession Instance { get; } = new AccountSession();

        public bool IsActive => rallaLio.Services.ApplicationService.BaseStorage?.HasActiveSession(rallaLio.Services.ApplicationService.BaseStorage.CurrentSession) == true;
    }
}
