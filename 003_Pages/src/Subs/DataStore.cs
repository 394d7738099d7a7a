namespace rallaLio
{
    /// <summary>
    /// The partner (Bright Data) session of the app: its id, and the service once the user turned it on
    /// </summary>
    public class DataStore
    {
        public string CurrentSession { get; set; } = "BdSession";

        public BrightDataService BrightData { get; private set; }

        public bool HasActiveSession(string session) => session == CurrentSession && BrightData?.IsStarted == true;

        public void InitBrightData() => BrightData ??= new BrightDataService();
    }
}
