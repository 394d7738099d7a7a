using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;

namespace rallaLio.Services;

public partial class WebPlayerService {

	private WebView2 WebView {
		get => _webView;
		set => _webView = value;
	}

	/// <summary>
	/// The hidden web view that loads the page, so that the streams its player requests can be seen;
	/// a web view starts its browser only inside a window's tree, so it joins the main page's, unseen
	/// </summary>
	private void EnsureAndConfigureWebView() {
		if (WebView is not null)
			return;
		// Zero size keeps it unseen; when the main window's content is not a page holding a panel,
		// it joins no tree and its browser never starts.
		WebView = new WebView2 { Width = 0, Height = 0 };
		((App.MainWindow?.Content as Page)?.Content as Panel)?.Children.Add(WebView);
	}

	private void webView_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args) {
		sender.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
		sender.CoreWebView2.WebResourceRequested += CoreWebView2_WebResourceRequested;
		sender.CoreWebView2.FrameCreated += CoreWebView2_FrameCreated;
	}

	private void RemoveWebViewHandlers() {
		WebView.CoreWebView2Initialized -= webView_CoreWebView2Initialized;
		// Without a started browser, only the initialized handler was ever attached.
		if (WebView.CoreWebView2 is null)
			return;
		WebView.CoreWebView2.WebResourceRequested -= CoreWebView2_WebResourceRequested;
		WebView.CoreWebView2.FrameCreated -= CoreWebView2_FrameCreated;
	}
}
