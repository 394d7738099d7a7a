/*
 * Hosts a chat web page, whose address comes from the constructor, inside the page's OnlineChat
 * panel. On the first Loaded event the page creates a WebView2, adds it to the panel, waits for
 * its browser core, gives it a background with alpha zero and navigates to the endpoint. The
 * initialization handler applies the user agent and browser settings and attaches the core's event
 * handlers. Dispose closes the web view if one was created.
 */
using System;
using Microsoft.Web.WebView2.Core;
using Microsoft.UI.Xaml.Controls;
using Windows.UI;
using Microsoft.UI.Xaml;


namespace uplayer;

public sealed partial class ChatPage : Microsoft.UI.Xaml.Controls.Page, IDisposable
{
    private readonly ChatWindow chatWindow;

    private WebView2 MessageWeb { get; set; }

    /// <summary>
    /// Set on the first Loaded event so that a later Loaded event does not build a second web view.
    /// </summary>
    private bool StartLoad = false;

    private string ChatUrl_Endpoint { get; set; }

    public ChatPage(string chatUrlEndpoint, ChatWindow chatWindow)
    {
        this.InitializeComponent();

        this.chatWindow = chatWindow;
        this.ChatUrl_Endpoint = chatUrlEndpoint;
    }

    private async void Page_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (StartLoad)
            return;
        
        StartLoad = true;
        
        MessageWeb = new WebView2();
        // Subscribed before the core is started so that the settings handler runs as the core is
        // created.
        MessageWeb.CoreWebView2Initialized += MessageWeb_CoreWebView2Initialized;

        // a web view starts its browser only inside a window's tree
        this.OnlineChat.Children.Add(MessageWeb);
        // Awaited so that the background and Source below are set only once the core exists.
        await MessageWeb.EnsureCoreWebView2Async();
        
        MessageWeb.DefaultBackgroundColor = Color.FromArgb(0, 255, 0, 0);
        
        Uri chat_url;
        // A null, relative or malformed endpoint, such as "chat/room", fails the parse and leaves
        // the view blank.
        if(Uri.TryCreate(ChatUrl_Endpoint, UriKind.Absolute, out chat_url))
        {
            MessageWeb.Source = chat_url;
        }
    }

    private void MessageWeb_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
    {
        // This runs before Source is set, so the first request already carries this user agent.
        sender.CoreWebView2.Settings.UserAgent = rallaLio.Services.ApplicationService.UserAgentFireFox;

        sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
        sender.CoreWebView2.Settings.IsScriptEnabled = true;
        sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
        sender.CoreWebView2.Settings.IsWebMessageEnabled = true;

        sender.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
        sender.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
        sender.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
        sender.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
        sender.CoreWebView2.PermissionRequested += CoreWebView2_PermissionRequested;
        sender.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
    }

    private void CoreWebView2_SourceChanged(CoreWebView2 sender, CoreWebView2SourceChangedEventArgs args)
    {
    
    }

    private void CoreWebView2_NavigationCompleted(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
    
    }

    private void CoreWebView2_NewWindowRequested(CoreWebView2 sender, CoreWebView2NewWindowRequestedEventArgs args)
    {
    
    }

    private void CoreWebView2_DOMContentLoaded(CoreWebView2 sender, object args)
    {

    }

    private void CoreWebView2_PermissionRequested(CoreWebView2 sender, CoreWebView2PermissionRequestedEventArgs args)
    {

    }

    private void CoreWebView2_DownloadStarting(CoreWebView2 sender, CoreWebView2DownloadStartingEventArgs args)
    {

    }

    private void CloseWebView()
    {
        // Stays null if the page never loaded, so Dispose then does nothing.
        if(MessageWeb != null)
            MessageWeb.Close();
    }

    public void Dispose()
    {
        CloseWebView();
    }
}
