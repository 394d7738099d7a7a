using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using DependencyUpdater.Controllers;
using DependencyUpdater.Enums;
using DependencyUpdater.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Storage.Streams;
using Windows.System;
using Windows.Web.Http;
using Application = Microsoft.UI.Xaml.Application;

namespace DependencyUpdater
{
    /// <summary>
    /// Runs commands of the form scheme?action?dependency, where the action is either backend or
    /// install. Installers are downloaded to the user's roaming AppData folder and started from
    /// there.
    /// </summary>
    public class Dependency
    {
        public readonly Page TargetPage;
        public readonly ElementTheme Theme;

        private readonly string _apiBaseUrl = "https://appscenter.example/api/appscenter/test/";
        private readonly DependencyController _dependencyController;

        public bool NewVersionAvaible = false;

        private string AppDataFolderPath => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public Dependency(Page targetPage, ElementTheme theme)
        {
            _dependencyController = new DependencyController();
            TargetPage = targetPage;
            Theme = theme;
        }

        public async Task ExecuteUserCommand(string command)
        {
            // Only the first three '?'-separated parts are used, so " a?b?c?d " gives a, b and c.
            // Parts are lower-cased before comparing, so the CommandModel constants must be
            // lower-case to match.
            string[] parts = command.Trim().Split('?');
            if (parts.Length >= 3 && parts[0].ToLower() == CommandModel.Scheme)
            {
                if (parts[1].ToLower() == CommandModel.Backend)
                {
                    // Enum.TryParse ignores case and also accepts a number, even one that no
                    // member has. Such a value falls through to the unsupported-dependency dialog.
                    if (Enum.TryParse(parts[2], true, out DependencyEnum backendDependency))
                    {
                        await ExecuteBackendCommand(backendDependency);
                    }
                    else
                    {
                        string error = $"{DependencyErrorMessageModel.BackendPrefix}{parts[2]}{DependencyErrorMessageModel.BackendSuffix}";
                        ShowContentDialog(error);
                    }
                }
                else if (parts[1].ToLower() == CommandModel.Install)
                {
                    if (Enum.TryParse(parts[2], true, out DependencyEnum installDependency))
                    {
                        await InstallDependency(installDependency);
                    }
                    else
                    {
                        string error = $"{DependencyErrorMessageModel.InstallPrefix}{parts[2]}{DependencyErrorMessageModel.InstallSuffix}";
                        ShowContentDialog(error);
                    }
                }
            }
            else
            {
                string error = DependencyErrorMessageModel.InvalidCommand;
                ShowContentDialog(error);
            }
        }

        private async Task InstallDependency(DependencyEnum dependency)
        {
            string url = _dependencyController.Enum2Url(dependency);
            string infoUrl = _dependencyController.Enum2InfoUrl(dependency);

            if (url == null)
            {
                ShowContentDialog($"{DependencyErrorMessageModel.InstallFailedPrefix}{dependency}{DependencyErrorMessageModel.InstallFailedSuffix}", infoUrl);
                return;
            }

            // The installer is kept as InstallerPrefix plus the dependency name. If that file
            // already exists, it is started without downloading again.
            string filePath = GetDependencyPath(CommandModel.InstallerPrefix + dependency.ToString());
            string directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (File.Exists(filePath))
            {
                try
                {
                    Process.Start(filePath);
                }
                catch (Exception)
                {
                    ShowContentDialog($"{DependencyErrorMessageModel.InstallFailedPrefix}{dependency}{DependencyErrorMessageModel.InstallFailedSuffix}", infoUrl);
                }

                return;
            }

            // This is the Windows.Web.Http client. A network error thrown by GetAsync is not
            // caught in this method and reaches the caller.
            using (HttpClient client = new HttpClient())
            {
                using (HttpResponseMessage response = await client.GetAsync(new Uri(url)))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            IInputStream contentStream = await response.Content.ReadAsInputStreamAsync();
                            // The file stream is closed before the installer is started, so the
                            // installer can open the file.
                            using (Stream fileStream = File.Create(filePath))
                            {
                                await contentStream.AsStreamForRead().CopyToAsync(fileStream);
                            }

                            Process.Start(filePath);
                        }
                        catch (Exception)
                        {
                            ShowContentDialog($"{DependencyErrorMessageModel.InstallFailedPrefix}{dependency}{DependencyErrorMessageModel.InstallFailedSuffix}", infoUrl);
                            // A failed write or start deletes the file, so the next attempt
                            // downloads again instead of reusing a partial file.
                            File.Delete(filePath);
                        }
                    }
                    else
                    {
                        ShowContentDialog($"{DependencyErrorMessageModel.InstallFailedPrefix}{dependency}{DependencyErrorMessageModel.InstallFailedSuffix}", infoUrl);
                    }
                }
            }
        }

        private async Task ExecuteBackendCommand(DependencyEnum dependency)
        {
            // A temporary WebView2 is created only to reach DevTools. It is closed on both the
            // success and the failure path.
            WebView2? webView = null;
            try
            {
                webView = new WebView2();
                await webView.EnsureCoreWebView2Async();

                if (dependency == DependencyEnum.WebView2)
                {
                    await webView.CoreWebView2.CallDevToolsProtocolMethodAsync(CommandModel.DevToolsMethod, CommandModel.DevToolsParameters);
                }
                else if (dependency == DependencyEnum.DotNet || dependency == DependencyEnum.DotNetDesktop)
                {
                    await webView.CoreWebView2.CallDevToolsProtocolMethodAsync(CommandModel.DevToolsAltMethod, CommandModel.DevToolsParameters);
                }
                else
                {
                    ShowContentDialog(DependencyErrorMessageModel.UnsupportedDependency);
                }

                webView.Close();
                webView = null;
            }
            catch (Exception)
            {
                webView?.Close();
                ShowContentDialog($"{DependencyErrorMessageModel.BackendPrefix}{dependency}{DependencyErrorMessageModel.BackendSuffix}");
            }
        }

        /// <summary>
        /// async void, so callers continue without waiting for the dialog. WinUI allows only one
        /// open ContentDialog at a time, so a second call while one is showing throws.
        /// </summary>
        private async void ShowContentDialog(string text, string? infoUrl = null)
        {
            ContentDialog dialog = new ContentDialog();
            dialog.XamlRoot = Page2XamlRootConv.Page2XamlRoot(TargetPage);
            dialog.Style = Application.Current.Resources["ContentDialogStyle1"] as Style;
            dialog.Margin = new Thickness(0, 40, 0, 0);
            dialog.CloseButtonText = "Ok";
            dialog.Content = text;
            dialog.DefaultButton = ContentDialogButton.Primary;
            // "Learn More" is the secondary button and appears only when an info URL is given.
            if (!string.IsNullOrEmpty(infoUrl))
            {
                dialog.Title = "Error";
                dialog.SecondaryButtonText = "Learn More";
            }
            else
            {
                dialog.Title = "Error";
            }

            var result = await dialog.ShowAsync();
            if (result == ContentDialogResult.Secondary)
            {
                // An info URL that is not absolute is not launched.
                if (Uri.TryCreate(infoUrl, UriKind.Absolute, out Uri uri))
                {
                    await Launcher.LaunchUriAsync(uri);
                }
            }
        }

        private string GetDependencyPath(string fileName)
        {
            return Path.Combine(AppDataFolderPath, fileName);
        }
    }
}
