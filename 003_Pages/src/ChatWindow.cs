using Microsoft.UI.Xaml;

namespace uplayer;

/// <summary>
/// The window of a live chat: it shows the chat's page until it is closed
/// </summary>
public sealed class ChatWindow : Window
{
    private readonly ChatPage chatPage;

    public ChatWindow(string chatUrlEndpoint)
    {
        this.chatPage = new ChatPage(chatUrlEndpoint, this);
        this.Content = this.chatPage;
        // Disposing the page on Closed closes its web view together with the window.
        this.Closed += (sender, args) => this.chatPage.Dispose();
    }
}
