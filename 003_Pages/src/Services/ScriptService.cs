using rallaLio.Utils;

namespace rallaLio.Services;

/// <summary>
/// The scripts the web player runs in the pages it loads, and the texts of its not-found notice
/// </summary>
public static class ScriptService {

	public const string WEBVTT_SET_SCRIPT = "";
	public const string FULLSCREEN_SET_SCRIPT = "";
	public const string FULLSCREEN_VIEW_SET_SCRIPT = "";
	public const string FULLSCREEN_EXIT_VIEW_SET_SCRIPT = "";
	public const string SLIDER_SET_SCRIPT = "";
	public const string LOADED_SET_SCRIPT = "";
	public const string FOCUS_SET_SCRIPT = "";

	/// <summary>
	/// The key is looked up in the app's string resources, and the text is whatever they hold for
	/// it.
	/// </summary>
	public static string NotFoundUrl(string key) => StringResourceUtility.GetString(key);
}
