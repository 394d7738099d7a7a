/*
 * Turns text dropped onto the playlist area into imported favorites. The drop handler imports a
 * single URL directly, or parses the text as an Openload favorite link or as M3U content. Parsed
 * data is wrapped in a folder favorite whose playlist id is the parsed folder name. Every URL is
 * then imported one at a time through PlaylistImporter, and share links are first resolved to a
 * real URL and a device-and-file id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using rallaLio.ExtensionMethods;
using rallaLio.PagesViewModel;
using rallaLio.Services;

namespace rallaLio.Models;

public class FavoriteAddModel
{
    //drop data
    public void PlaylistArea_OnDrop(DragEventArgs e)
    {
        // The task is discarded, so the handler returns at once while the import continues
        // asynchronously.
        _ = HandleDropAsync(e);
    }

    public async System.Threading.Tasks.Task HandleDropAsync(DragEventArgs e)
    {
        if (e.DataView.Contains(Windows.ApplicationModel.DataTransfer.StandardDataFormats.Text))
        {
            // Copy is accepted only when text is present; any other payload is refused with None.
            e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy;
            e.DragUIOverride.Caption = "";
            var data = await e.DataView.GetTextAsync();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            if (IsUrl(data))
            {
                await DoImportM3U(new List<string> { data });
            }
            else
            {
                var result = ParseM3U(data);
                if (result != null)
                {
                    await DoImportM3U(result);
                }
            }
        }
        else
        {
            e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.None;
        }
    }

    private bool IsUrl(string text)
        => Sources.Validations.IsValidUrl(text);

    private PlaylistImportData? ParseM3U(string text)
    {
        // Openload links are resolved against saved favorites: the folder name becomes the stored
        // URL and the only entry is the favorite's key; no match yields null and nothing is
        // imported.
        if (text.IsOpenloadUrl())
        {
            var favvm = new FavoritePageViewModel();
            var result = favvm.GetFavoriteIdAndFullUrl(text.GetPlaylistIdFromFullUrl(), Enums.ServicesEnum.Openload);

            if (result == null)
            {
                return null;
            }

            return new PlaylistImportData(result?.Value, new List<string> { result?.Key });
        }

        return M3UParser.Parse(text);
    }

    private async System.Threading.Tasks.Task DoImportM3U(PlaylistImportData data)
    {
        // A null or empty URL list imports nothing.
        if (data.Urls == null || data.Urls.Count == 0)
        {
            return;
        }

        var folder = new FavoriteModel
        {
            Date = DateTime.Now,
            VideoUrlId = null,
            URL = null,
            PlaylistId = data.FolderName,
            ServiceType = Enums.ServicesEnum.Other,
            Children = new()
        };

        await DoImportM3U(data.Urls, folder);
    }

    private async System.Threading.Tasks.Task DoImportM3U(List<string> urls, FavoriteModel? data = null)
    {
        // A single dropped URL has no folder, so a fresh model with a null PlaylistId is used.
        FavoriteModel f = data == null ? new() : data;

        var i = new PlaylistImporter();

        foreach (var url in urls)
        {
            var service = url.GetService();

            var toAdd = url;
            var videoUrlId = url.GetPlaylistIdFromFullUrl();

            // Share links are swapped for the URL resolved from the device; if that fails, an info
            // bar is shown and only this URL is skipped.
            if (ShareHelper.IsShareUrl(url))
            {
                var devId = ShareHelper.GetDeviceId(url);
                var fname = ShareHelper.GetFileName(url);

                var finalUrl = await ShareHelper.GetUrlAsync(devId, fname);

                if (finalUrl == null)
                {
                    ApplicationService.MainPageControl?.handleInfoBar("404", $"Failed to connect device: {devId}");
                    continue;
                }

                toAdd = finalUrl;
                videoUrlId = $"{devId} {fname}";
                service = Enums.ServicesEnum.Other;
            }

            // Assigned only while null, so every URL in one call shares the id, which is hashed
            // from the first URL when no folder name was given.
            f.PlaylistId ??= Tools.HashPassword(urls[0], null);

            f.ShareDatum = new()
            {
                SHARE_URL = url,
                VideoId = Tools.HashPassword(url, null)
            };

            // Each URL is imported as its own single-entry batch under that id, with "null_data"
            // as the fallback name.
            await i.ImportAndReplacePlaylist(new PlaylistImportData(f.PlaylistId ?? "null_data", new List<string> { toAdd }), service, videoUrlId.Trim(), url);
        }
    }
}

public class PlaylistImportData
{
    private readonly string _folderName;
    private readonly List<string> _urls;

    public PlaylistImportData(string folderName, List<string> urls)
    {
        _folderName = folderName;
        _urls = urls;
    }

    public string FolderName => _folderName;
    public List<string> Urls => _urls;
}
