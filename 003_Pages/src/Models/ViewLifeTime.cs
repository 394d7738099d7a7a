using rallaLio.Enums;
using uplayer.src.Interfaces;

namespace rallaLio
{
    /// <summary>
    /// A player the app keeps while it plays: what it plays and how, for the controller page
    /// </summary>
    public class ViewLifeTime
    {
        public string Title { get; set; }
        public bool IsPlaying { get; set; }
        public bool IsMuted { get; set; }
        public double Volume { get; set; } = 100;
        public IMusicPlayerDialog Player { get; set; }
        public ServicesEnum ServiceName { get; set; }
        public int? ServiceTypeSearch { get; set; }
        public object RadioStation { get; set; }
        public object LoadedType { get; set; }
        public object YouTubeSearch { get; set; }
    }
}
