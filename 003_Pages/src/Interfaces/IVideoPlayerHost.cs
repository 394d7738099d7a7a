/*
 * Callback contract for a video player host where every member has a default body, so implementers
 * override only the notifications they handle.
 */
using System.Threading.Tasks;
using rallaLio.Enums;

namespace uplayer.src.Interfaces
{
    public interface IVideoPlayerHost
    {
        void OnPlay() { }
        void OnPause() { }
        void OnPauseChanged() { }
        void OnPlayChanged() { }
        void OnNewVideo() { }
        void OnSaveFavorite() { }
        void SourceChanged() { }
        void MakeNormal() { }
        void MakeTransparent() { }
        void OnVideoAutoPosition(bool val) { }
        void UpdateTitle(string title) { }
        void SetOpacity(double val) { }
        void OnFullScreen() { }
        void OnTheater() { }
        void OnVolume(double vol) { }
        void OnSkipTime(bool sens) { }
        /// <summary>
        /// Defaults to an already completed task, so awaiting it on a host that doesn't override it
        /// finishes at once.
        /// </summary>
        Task UpdateChannelInfo(string channelId, ServicesEnum channelService) { return Task.CompletedTask; }
    }
}
