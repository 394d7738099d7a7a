// Stand-in for the Bright Data SDK (Brd, an outside service), compiled into 003_Pages: the windows page
// hands it the chosen window before resizing the app (ApplicationService.rs). Nothing is sent anywhere.
namespace Brd
{
    public class RemoteService
    {
        public object to;

        public void SendMessage(string message)
        {
        }
    }
}
