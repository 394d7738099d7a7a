/*
 * Callbacks a main page offers: open a video, a web catalog or a service login, refocus the
 * window, unpin off-canvas, show an info bar.
 */
using Google.Apis.YouTube.v3.Data;
using System;
using rallaLio.Enums;
using Windows.System;

namespace rallaLio.Interfaces
{
    public interface uMainPageControl
    {
        void handleNewVideo(string url);
        void handleWebCatalog(string url);
        void handleLoginPage(ServicesEnum service);
        void handleWindowFocus();
        void handleUnpinOffCanvas(bool order, Type pageType);
        void handleInfoBar(string title, string message);
    }
}
