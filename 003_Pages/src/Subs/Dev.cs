/*
 * Wraps the Store license and purchase APIs for the app's add-ons, and can start a session with a
 * partner service. The constructor ties a default StoreContext to the main window. LoadAppLicense
 * fetches the app license once, caches it, and copies each matching add-on's active flag into the
 * shared ContainerSettings Pro and LilBuy items. BuyStoreProduct checks the item's flag, then its
 * ownership, and only then asks the user to purchase; it reports each outcome through
 * AppLicenseUpdateEventHandler and throws HttpRequestException on failures.
 * SetupBdSessionFromDependencyUpdater creates brdCntrlr at most once, and ChoiceChange mirrors
 * that controller's choice into the choice field and BrightDataUpdateEventHandler.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Pickers;
using Windows.Storage;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Security.Authentication.Web;
using Windows.System;
using System.IO;
using System.Net.Http;
using rallaLio;
using rallaLio.Pages;
using rallaLio.Enums;
using Windows.Services.Store;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using Windows.Storage.Streams;
using System.Text.Json;
using System.Linq.Expressions;

namespace uPlayer.Subs
{
    public class Dev
    {
        /// <summary>
        /// Null until the first LoadAppLicense call; this class never clears or refreshes it after
        /// that.
        /// </summary>
        StoreAppLicense StoreAppLicense;
        public ContainerSettings ContainerSettings;
        public BrightDataService brdCntrlr;
        public event EventAppLicenseUpdated? AppLicenseUpdateEventHandler;
        /// <summary>
        /// On success the message argument is passed as default, so listeners receive null.
        /// </summary>
        public delegate void EventAppLicenseUpdated(bool isActive, string expired);
        public event BrightDataUpdatedEventHandler BrightDataUpdateEventHandler;
        public delegate void BrightDataUpdatedEventHandler(object sender, BrdMessageEnum choice);
        StoreContext storeContext;
        /// <summary>
        /// Holds the controller's last value; it stays at the enum default until a session is
        /// created.
        /// </summary>
        public BrdMessageEnum choice;
        public Dev()
        {
            Window window = App.MainWindow;
            storeContext = StoreContext.GetDefault();
            IntPtr hWnd = WinRT.Interop.WindowNative.GetWindowHandle(window);

            ContainerSettings = ContainerSettings.Instance;
            // A desktop app must link its StoreContext to a window handle, or the Store purchase
            // dialogs called later have no owner window to show in.
            WinRT.Interop.InitializeWithWindow.Initialize(storeContext, hWnd);
        }
        public async Task SetupBdSessionFromDependencyUpdater()
        {
            try
            {
                // A session starts only when the partner check returns File "bin64", no controller
                // exists yet, and the account session is active; any exception is swallowed, which
                // leaves brdCntrlr null.
                DependencyUpdater.Models.OthersAppCheck appCheck = await new DependencyUpdater.Controllers.AppVersionController().OnCheckPartnerStatus("BdSession");
                if (appCheck is not null && appCheck.File.Equals("bin64") && brdCntrlr is null)
                {
                    if (AccountSession.Instance.IsActive is true)
                    {
                        brdCntrlr = new();
                        brdCntrlr.ChoiceChangeCallback += ChoiceChange;
                        // The callback keeps choice in sync after this initial read.
                        choice = (BrdMessageEnum)brdCntrlr.choice;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public async Task LoadAppLicense()
        {
            // Only the first call queries the Store, so purchases made afterwards are not seen
            // through this cached license.
            if (StoreAppLicense is null)
            {
                var result = await storeContext.GetAppLicenseAsync();
                StoreAppLicense = result;
            }
            System.Text.Json.JsonSerializer.Serialize(StoreAppLicense);
            foreach (KeyValuePair<string, StoreLicense> license in StoreAppLicense.AddOnLicenses)
            {
                var key = license.Key;
                var storeLicense = license.Value;
                // Keys are matched by substring, and Pro is tested first, so a key containing both
                // StoreIds updates only Pro; add-ons matching neither are ignored, and items with
                // no key keep their previous flag.
                if (key.Contains(ContainerSettings.Pro.StoreId))
                {
                    ContainerSettings.Pro.IsActive = storeLicense.IsActive;
                }
                else if (key.Contains(ContainerSettings.LilBuy.StoreId))
                {
                    ContainerSettings.LilBuy.IsActive = storeLicense.IsActive;
                }
            }
        }
        private async Task<StoreProduct> CheckActiveItemFromStore(string storeId)
        {
            // Fetches every associated add-on of kind "Durable" and then looks up storeId; on both
            // failure paths listeners get an isActive false event before the exception is thrown.
            StoreProductQueryResult queryResult = await storeContext.GetAssociatedStoreProductsAsync(new List<string>() { "Durable" });

            if (queryResult.ExtendedError != null)
            {
                string error = "You cannot purchase this item right now.";
                sendAppLicenseUpdateEvent(false, error);
                throw new HttpRequestException(error);
            }
            if (!queryResult.Products.ContainsKey(storeId))
            {
                string noProductsError = "You cannot purchase this item, try again later.";
                sendAppLicenseUpdateEvent(false, noProductsError);
                throw new HttpRequestException(noProductsError);
            }
            return queryResult.Products[storeId];
        }
        public async Task<bool> BuyStoreProduct(StoreItem<string, bool> Prints)
        {
            // An item already flagged active returns at once, with no Store call.
            if (Prints.IsActive is true)
            {
                return true;
            }
            string storeId = Prints.StoreId;
            StoreProduct product = await CheckActiveItemFromStore(storeId);

            // An item the user already owns returns true without setting Prints.IsActive and
            // without raising an event.
            if (product.IsInUserCollection)
            {
                return true;
            }

            StorePurchaseResult result = await storeContext.RequestPurchaseAsync(storeId);

            string extendedError = string.Empty;
            if (result?.ExtendedError != null)
            {
                extendedError = result.ExtendedError.Message;
            }
            StorePurchaseStatus? status = result?.Status;

            // A null result or a null status returns false and raises no event.
            if (status is null)
            {
                return false;
            }

            // Succeeded and AlreadyPurchased set the flag and notify true. Cancellation, network
            // errors and server errors notify false and then throw, with extendedError appended
            // (empty when none). Any other status falls through and returns false.
            switch (status)
            {
                // The purchase was successful
                case StorePurchaseStatus.Succeeded:
                    Prints.IsActive = true;

                    sendAppLicenseUpdateEvent(true, default);

                    return true;

                // The item was bought before
                case StorePurchaseStatus.AlreadyPurchased:
                    Prints.IsActive = true;

                    sendAppLicenseUpdateEvent(true, "PGuide Pro (already purchased)");

                    return true;

                // The user canceled the purchase process
                case StorePurchaseStatus.NotPurchased:
                    string notPurchasedError = $"PGuide Pro (purchase cancelled, {extendedError})";

                    sendAppLicenseUpdateEvent(false, notPurchasedError);

                    throw new HttpRequestException(notPurchasedError);

                // There was a network error
                case StorePurchaseStatus.NetworkError:
                    string networkError = $"PGuide Pro (network error, {extendedError})";

                    sendAppLicenseUpdateEvent(false, networkError);

                    throw new HttpRequestException(networkError);

                // There was a server error
                case StorePurchaseStatus.ServerError:
                    var serverError = $"PGuide Pro (online server error, {extendedError})";

                    sendAppLicenseUpdateEvent(false, serverError);

                    throw new HttpRequestException(serverError);

                // Something else went wrong
                default:
                    break;
            }
            return default;
        }
        void sendAppLicenseUpdateEvent(bool isActive, string expired)
        {
            // The null-conditional invoke does nothing when there are no subscribers.
            AppLicenseUpdateEventHandler?.Invoke(isActive, expired);
        }
        void ChoiceChange(int choice)
        {
            // The field is updated before the event fires, so handlers that read choice see the
            // new value.
            this.choice = (BrdMessageEnum)choice;
            BrightDataUpdateEventHandler?.Invoke(this, (BrdMessageEnum)choice);
        }

        public bool IsReady(StoreItem<string, bool> Prints)
        {
            // Reads only the cached flag, so it reflects the last LoadAppLicense or purchase
            // result, not the current Store state.
            return Prints.IsActive;
        }
    }
}
