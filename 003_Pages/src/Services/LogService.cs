using System;
using rallaLio.Models;
using rallaLio.Utils;

namespace rallaLio.Services;

/// <summary>
/// Keeps what the web player opened in the recents, and tells the user what it could not play
/// </summary>
public class LogService {

	/// <summary>
	/// One shared instance for the app.
	/// </summary>
	public static LogService Instance { get; } = new LogService();

	public void AddRecent(string value) {
		// The address is both the title and the link. Nothing is added before Recents is loaded.
		ApplicationService.Recents?.Add(new FavoriteModel { Title = value, URL = value, ServiceType = ServiceUtil.Type(value), Date = DateTime.Now });
	}

	public void Notify(string title, string message) {
		// The message is dropped while the main page is not set.
		ApplicationService.MainPageControl?.handleInfoBar(title, message);
	}
}
