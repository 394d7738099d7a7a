/*
 * Disposable dialog contract: implementers must supply play and pause, while every other member
 * defaults to doing nothing.
 */
using System;

namespace uplayer.src.Interfaces
{
    public interface IMusicPlayerDialog : IDisposable
    {
        void OnPlay();
        void OnPause();
        void NavigateToUrl() { }
        void OnStop() { }
        void OnVolume(double vol) { }
        void OnSkipTime(bool sens) { }
        void OnRefresh() { }

        /// <summary>
        /// Defaults to false, so implementers without a context menu report none open.
        /// </summary>
        bool HasContextmenuOpened() { return false; }
    }
}
