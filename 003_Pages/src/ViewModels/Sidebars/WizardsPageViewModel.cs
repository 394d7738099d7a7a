/*
 * Sidebar wizard contract: apply settings and remove a subscription, optionally silently.
 */
using Microsoft.UI.Xaml;

namespace rallaLio.ViewModels.Sidebars
{
    internal interface WizardsPageViewModel
    {
        void SetSettings();
        void RemoveSubscribe(bool silent = false);
    }
}
