namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The partner (Bright Data) session of the app</summary>
	public static DataStore BaseStorage { get; } = new DataStore();

	/// <summary>Whether the user went past the platform dialog in this run</summary>
	public static bool IsConnected { get; set; }
}
