namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The partner (Bright Data) session of the app</summary>
	public static DataStore BaseStorage { get; } = new DataStore();
}
