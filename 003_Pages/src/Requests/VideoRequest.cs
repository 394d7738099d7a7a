/*
 * Turns a link the user entered into a VideoMetadataModel ready for playback. The constructor
 * stores the raw text and derives ID. Request() normalizes the link, lets a matching extension
 * override it, reports an analytics event and asks ServiceStore which service it belongs to.
 * Depending on the answer it opens the link externally, asks the user through a dialog, scrapes a
 * page, hands off to WebPlayerService, or, most often, calls Request(VideoMetadataModel), which
 * builds the stream URIs for each service before FinishRequest sets hints, the canonical source
 * and Ready status. Every path reads and rewrites the shared IdentifyData, so each instance
 * follows a single link.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json;
using rallaLio.Controllers;
using rallaLio.Enums;
using rallaLio.ExtensionMethods;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;

namespace rallaLio.Requests
{
    /// <summary>
    /// Resolves one link per instance. IdentifyData is filled step by step across the public
    /// methods and the private helpers they call.
    /// </summary>
    public class VideoRequest
    {
        /// <summary>
        /// Key for this request, built in the constructor from the reversed input, capped at 70
        /// characters.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Metadata under construction. It is created PENDING in the constructor, has its
        /// VideoItemChannel replaced several times during resolution, and is marked Ready by
        /// FinishRequest.
        /// </summary>
        private VideoMetadataModel IdentifyData { get; set; }

        /// <summary>
        /// Scheme that the normalizer reports for the cleaned link. Request() sets it just before
        /// reducing the link to an id.
        /// </summary>
        private SchemeEnum SCHEME { get; set; }

        /// <summary>
        /// Format with two slots: {0} takes the value left after stripping and {1} takes the list
        /// id read from the query. _pageVideoFormat and _pageAudioFormat below take a page id and a
        /// quality in the same way.
        /// </summary>
        private string _youtubeEmbedFormat = "<f01>{0}{1}";
        /// <summary>
        /// Fixed prefixes. Each is joined directly to an id or a cleaned link to form a stream,
        /// player or thumbnail URI, with no separator added.
        /// </summary>
        private string _archivePrefix = "<f02>";
        private string _niconicoPrefix = "<f03>";
        private string _youtubePlaylistPrefix = "<f04>";
        private string _youtubeThumbnailPrefix = "<f05>";
        private string _twitchPrefix = "<f06>";
        private string _dailymotionEmbedPrefix = "<f07>";
        private string _dailymotionDirectPrefix = "<f08>";
        private string _dailymotionPrefix = "<f09>";
        private string _dailymotionThumbnailPrefix = "<f10>";
        private string _pageVideoFormat = "<f11>{0}{1}";
        private string _pageAudioFormat = "<f12>{0}{1}";
        private string _vimeoPagePrefix = "<f13>";
        private string _vimeoPlayerPrefix = "<f14>";
        private string _okPrefix = "<f15>";
        private string _peertubePrefix = "<f16>";
        private string _twitterPrefix = "<f17>";
        private string _bilibiliPrefix = "<f18>";
        private string _tiktokEmbedPrefix = "<f19>";
        private string _tiktokPrefix = "<f20>";
        private string _rumblePrefix = "<f21>";
        private string _soundcloudPrefix = "<f22>";

        /// <summary>
        /// obj must not be null, because reversing it throws on null. The text is kept unchanged as
        /// Source until Request() trims and normalizes it.
        /// </summary>
        public VideoRequest(string obj)
        {
            // PENDING marks the model as unresolved. Only FinishRequest moves it to Ready.
            IdentifyData = new();

            IdentifyData.Status = StatusEnum.PENDING;
            IdentifyData.VideoItemChannel = new ServiceDatumModel();
            IdentifyData.VideoItemChannel.Source = obj;

            // The input is reversed and its first 70 characters are kept, so the tail of a long
            // URL becomes the ID. For example, "abc" gives "cba", and a 100-character link gives
            // its last 70 characters in reverse order.
            string reversed = new string(obj.Reverse().ToArray());
            string shortId = reversed.Substring(0, Math.Min(reversed.Length, 70));

            ID = shortId;
        }

        /// <summary>
        /// Main entry point. The steps run in a fixed order: normalize, apply an extension, send
        /// analytics, stop early for launcher links, clean, reduce to an id, identify, then branch
        /// on the service. The method returns null whenever it opens the link elsewhere, the user
        /// cancels, or nothing playable is found.
        /// </summary>
        public async Task<VideoMetadataModel> Request()
        {
            // Surrounding whitespace is trimmed first so the normalizer and every later Contains
            // or StartsWith test see the same text.
            string uri = IdentifyData.VideoItemChannel.Source.Trim();

            UrlNormalizer normalizer = new();

            // The normalizer's results are only first guesses. An extension found below overwrites
            // the thumbnail, title and playback URI.
            uri = normalizer.Normalize(uri);
            IdentifyData.VideoItemChannel.Source = uri;
            IdentifyData.Thumbnail = normalizer.GetThumbnail(uri);
            IdentifyData.App = normalizer.GetTitle(uri);
            IdentifyData.VideoItemChannel.PlaybackUri = normalizer.GetPlaybackUri(uri);
            IdentifyData.Author = normalizer.GetAuthor(uri);

            // A matching extension also redirects the rest of the method to its PageUrl. The
            // extension variable is read again in the EXTENSION case of the switch further down.
            ExtensionModel extension = normalizer.FindExtension(uri);

            if (extension != null)
            {
                extension.Apply(uri);

                IdentifyData.Thumbnail = extension.Property.Thumbnail;
                IdentifyData.App = extension.Property.PageTitle;
                IdentifyData.VideoItemChannel.PlaybackUri = extension.Property.SourceUrl;
                IdentifyData.VideoItemChannel.Extension = extension.Type;

                uri = extension.PageUrl;

                // Source switches to the page URL only for this one extension type. For any other
                // type Source keeps the normalized input while uri moves on.
                if (extension.Type == "<s120>")
                {
                    IdentifyData.VideoItemChannel.Source = extension.PageUrl;
                }
            }

            // Any exception in the analytics block is swallowed, so reporting can never stop a
            // link from resolving.
            try
            {
                // Default event category. It is overridden when the link contains one of the two
                // markers tested below.
                string category = "<s113>";

                // The marker is removed before parsing so that a prefixed link can still parse as
                // an absolute URI. A link that does not parse sends no event at all.
                if (Uri.TryCreate(uri.Replace("<s115>", ""), UriKind.Absolute, out Uri parsed))
                {
                    // File URIs report a fixed value in place of a host, since they have no host.
                    string value = parsed.IsFile ? "<s116>" : parsed.Host;

                    if (uri.Contains("<s114>"))
                    {
                        category = "<s117>";
                        value = IdentifyData.App;
                    }
                    else if (uri.Contains("<s115>"))
                    {
                        category = "<s118>";
                        value = parsed.Host;
                    }

                    // The event is sent only when an analytics controller has been configured.
                    if (ApplicationService.GoogleAnalitycs4?.EventController != null)
                    {
                        await ApplicationService.GoogleAnalitycs4.EventController.OnCustomEvent(category, value);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Links with this prefix go to the system launcher with the pattern removed, and
            // resolution stops with null. This check comes after analytics so that the event is
            // still recorded.
            if (uri.StartsWith("<s115>"))
            {
                await LauncherHelper.OpenUrlAsync(Regex.Replace(uri, "<s119>", ""));
                return null;
            }

            // From here on cleanUri is the link used for launching, for page scraping and for the
            // DIRECT fallbacks. It is also stored as Path, which Request(VideoMetadataModel) reads
            // as its cleanUri.
            uri = normalizer.Clean(uri);

            string cleanUri = uri;
            IdentifyData.VideoItemChannel.Path = cleanUri;

            SCHEME = normalizer.GetScheme(uri);

            // The cleaned link is reduced to an id, which is stored as VideoId. The per-service
            // code in Request(VideoMetadataModel) strips it further.
            uri = uri.GetPlaylistIdFromFullUrl();

            string videoId = uri;
            IdentifyData.VideoItemChannel.VideoId = videoId;

            // Source and PlaybackUri are copied out before IdentifyAsync replaces
            // VideoItemChannel. The new ServiceDatumModel objects built below need these values
            // and the replacement may not carry them.
            string source = IdentifyData.VideoItemChannel.Source;
            string playbackUri = IdentifyData.VideoItemChannel.PlaybackUri;

            ServiceDatumModel service = await ServiceStore.Instance.IdentifyAsync(IdentifyData.VideoItemChannel);

            // The identified datum replaces the current one even when it is null, which is why the
            // next test reads PlaybackUri through a null-conditional.
            IdentifyData.VideoItemChannel = service;

            WebRequestController controller;

            // Unknown service. Because VideoItemChannel is now null, the first test comes down to
            // whether both Description and App are empty. If they are, the link is treated as a
            // direct web page and sent through Request(VideoMetadataModel). Otherwise links
            // containing either marker give null, and anything else goes to WebPlayerService.
            if (service == null)
            {
                if (string.IsNullOrEmpty(IdentifyData.Description) && string.IsNullOrEmpty(IdentifyData.App) && string.IsNullOrEmpty(IdentifyData.VideoItemChannel?.PlaybackUri))
                {
                    IdentifyData.VideoItemChannel = new ServiceDatumModel(ServicesEnum.DIRECT, FileEnum.WEBPAGE, cleanUri, source, playbackUri);

                    return await Request(IdentifyData);
                }

                if (uri.Contains("<s141>") || uri.Contains("<s142>"))
                {
                    return null;
                }

                return await new WebPlayerService(new ConfigService()).GetMetadata(new ServiceDatumModel(ServicesEnum.DIRECT, FileEnum.WEBPAGE, cleanUri, source, playbackUri));
            }

            switch (service.Service)
            {
                // The link is opened externally only when a file type was identified. Null is
                // returned either way, so the caller shows nothing in the app.
                case ServicesEnum.EXTERNAL:
                    if (service.FileType != FileEnum.NONE)
                    {
                        await LauncherHelper.OpenUrlAsync(cleanUri);
                    }

                    return null;

                // Returns the extension's own metadata directly, so FinishRequest does not run on
                // this path and Status and Hints are left as the extension set them. This relies
                // on an extension having been found at the top of the method.
                case ServicesEnum.EXTENSION:
                    return extension.Payload.Metadata;

                // These services need no extra lookup. Request(VideoMetadataModel) builds their
                // stream URIs from the identified datum.
                case ServicesEnum.YOUTUBE:
                case ServicesEnum.TWITCH:
                case ServicesEnum.FACEBOOK:
                case ServicesEnum.TWITTER:
                case ServicesEnum.INSTAGRAM:
                case ServicesEnum.TIKTOK:
                case ServicesEnum.SOUNDCLOUD:
                case ServicesEnum.STREAMABLE:
                case ServicesEnum.REDDIT:
                case ServicesEnum.NICONICO:
                case ServicesEnum.ARCHIVE:
                case ServicesEnum.GDRIVE:
                case ServicesEnum.DROPBOX:
                case ServicesEnum.ONEDRIVE:
                case ServicesEnum.PEERTUBE:
                case ServicesEnum.ODYSEE:
                case ServicesEnum.KICK:
                case ServicesEnum.BITCHUTE:
                case ServicesEnum.TED:
                case ServicesEnum.DIRECT:
                case ServicesEnum.MIXCLOUD:
                case ServicesEnum.PODCAST:
                case ServicesEnum.RADIO:
                case ServicesEnum.M3U:
                case ServicesEnum.IPTV:
                case ServicesEnum.RUMBLE:
                case ServicesEnum.HLS:
                    return await Request(IdentifyData);

                // Only embeds go through the per-service builder. Any other file type is resolved
                // by WebPlayerService.
                case ServicesEnum.VK:
                case ServicesEnum.CUSTOM:
                    if (service.FileType != FileEnum.EMBED)
                    {
                        return await new WebPlayerService(new ConfigService()).GetMetadata(service);
                    }

                    return await Request(IdentifyData);

                case ServicesEnum.DAILYMOTION:
                case ServicesEnum.VIMEO:
                case ServicesEnum.IMGUR:
                case ServicesEnum.BILIBILI:
                case ServicesEnum.OKRU:
                    {
                        // The dialog's result picks the path. None, meaning the dialog was
                        // dismissed, cancels with null. Any other non-primary button uses the
                        // default builder. Primary runs the service-specific resolver: RequestOk
                        // for OKRU, RequestVimeo for VIMEO, and WebPlayerService for the rest.
                        ContentDialogResult choice = await ApplicationService.CreateServiceDialog(service.Service).ShowAsync();

                        if (choice == ContentDialogResult.None)
                        {
                            return null;
                        }

                        if (choice != ContentDialogResult.Primary)
                        {
                            return await Request(IdentifyData);
                        }

                        if (service.Service == ServicesEnum.OKRU)
                        {
                            return await RequestOk(videoId, source, playbackUri);
                        }

                        if (service.Service == ServicesEnum.VIMEO)
                        {
                            return await RequestVimeo(service, cleanUri);
                        }

                        return await new WebPlayerService(new ConfigService()).GetMetadata(service);
                    }

                // Generic web pages are scraped for a media link. The scraping query used depends
                // on whether the datum is marked as an embed.
                case ServicesEnum.WEBPAGE:
                    controller = new WebRequestController();

                    if (service.FileType == FileEnum.EMBED)
                    {
                        // The embedded link is wrapped as a WEBPAGE datum and resolved again.
                        // WEBPAGE reaches the default branch of Request(VideoMetadataModel), where
                        // RequestRemaining turns this link into the single stream URI.
                        string embedded = await controller.GetUrlFromWebPageContents(cleanUri, "<s121>");

                        if (string.IsNullOrEmpty(embedded))
                        {
                            return null;
                        }

                        IdentifyData.VideoItemChannel = new ServiceDatumModel(ServicesEnum.WEBPAGE, FileEnum.WEBPAGE, embedded, source, playbackUri);
                        IdentifyData.VideoItemChannel.Path = embedded;

                        return await Request(IdentifyData);
                    }

                    // A non-embed page gives one link. The checks below decide whether it becomes
                    // a YouTube embed, a set of probed streams, or a plain web page.
                    string page = await controller.GetUrlFromWebPageContents(cleanUri, "<s122>");

                    if (string.IsNullOrEmpty(page))
                    {
                        return null;
                    }

                    // A scraped link containing this marker is reclassified as a YouTube embed, so
                    // the YOUTUBE branch of Request(VideoMetadataModel) strips it down.
                    if (page.Contains("<s123>"))
                    {
                        IdentifyData.VideoItemChannel = new ServiceDatumModel(ServicesEnum.YOUTUBE, FileEnum.EMBED, page, source, playbackUri);
                        IdentifyData.VideoItemChannel.Path = page;

                        return await Request(IdentifyData);
                    }

                    if (page.StartsWith("<s124>"))
                    {
                        string pageId = new Uri(page).Segments[1].TrimEnd('/');

                        List<string> videoStreams = new();
                        List<string> audioStreams = new();

                        // Every video quality that exists is kept, in the order listed. For audio,
                        // probing stops at the first hit. Each probe is a separate network request
                        // awaited in turn, so this step can make up to seven requests.
                        string[] videoQualities = new string[] { "<s125>", "<s126>", "<s127>", "<s128>", "<s129>" };
                        string[] audioQualities = new string[] { "<s130>", "<s131>" };

                        foreach (string quality in videoQualities)
                        {
                            string candidate = string.Format(_pageVideoFormat, pageId, quality);

                            if (await UriTools.ExistsAsync(candidate))
                            {
                                videoStreams.Add(candidate);
                            }
                        }

                        foreach (string quality in audioQualities)
                        {
                            string candidate = string.Format(_pageAudioFormat, pageId, quality);

                            if (await UriTools.ExistsAsync(candidate))
                            {
                                audioStreams.Add(candidate);
                                break;
                            }
                        }

                        // Either array may be empty if no candidate exists. RequestRemaining only
                        // fills VideoResourceUri when it is null, so an empty array stays as it
                        // is.
                        IdentifyData.AudioResourceUri = audioStreams.ToArray();
                        IdentifyData.VideoResourceUri = videoStreams.ToArray();
                    }

                    // Reached with or without probing. The scraped link becomes the datum's path
                    // and, unless streams were already set, the single stream URI.
                    IdentifyData.VideoItemChannel = new ServiceDatumModel(ServicesEnum.WEBPAGE, FileEnum.WEBPAGE, page, source, playbackUri);

                    return await Request(IdentifyData);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Used when the user picks the primary choice for OKRU. It scrapes the video page,
        /// extracts an embedded JSON player description, collects its stream URLs, and falls back
        /// to Request(IdentifyData) when the JSON cannot be found.
        /// </summary>
        private async Task<VideoMetadataModel> RequestOk(string videoId, string source, string playbackUri)
        {
            // The two patterns are removed in order to leave a bare id, which is appended to the
            // page prefix.
            videoId = Regex.Replace(videoId, "<s132>", "");
            videoId = Regex.Replace(videoId, "<s133>", "");

            string pageUri = _okPrefix + videoId;

            WebRequestController controller = new WebRequestController();

            string page = await controller.GetUrlFromWebPageContents(pageUri, "<s134>");

            if (string.IsNullOrEmpty(page))
            {
                return null;
            }

            // The scraped text is decoded and then unescaped twice before matching, because the
            // JSON is embedded in an escaped form. With fewer passes the pattern would be run
            // against still-escaped text.
            page = UriTools.Decode(page);

            string decoded = UriTools.Unescape(UriTools.Unescape(page));

            Match match = Regex.Match(decoded, "<s135>");

            // The JSON comes from capture group 1. Without a successful match that has such a
            // group, the default builder runs on the already identified datum.
            if (!match.Success || match.Groups.Count <= 1)
            {
                return await Request(IdentifyData);
            }

            OKModel ok = JsonConvert.DeserializeObject<OKModel>(match.Groups[1].Value);

            if (ok == null)
            {
                return null;
            }

            if (ok.Videos != null && ok.Videos.Length != 0)
            {
                List<string> streams = new();

                // count is the total number of entries, including any skipped below. For example,
                // with 6 entries count is 6, so names starting with either marker are filtered.
                // With 5 entries, no entry is dropped for its name.
                int count = ok.Videos.Length;

                foreach (OKVideoDatum video in ok.Videos)
                {
                    // Entries missing either a URL or a name are skipped.
                    if (string.IsNullOrEmpty(video.Url) || string.IsNullOrEmpty(video.Name))
                    {
                        continue;
                    }

                    if (count > 5 && (video.Name.StartsWith("<s136>") || video.Name.StartsWith("<s137>")))
                    {
                        continue;
                    }

                    streams.Add(video.Url);
                }

                // Streams keep the order of the JSON. If ok.Videos is null or empty,
                // VideoResourceUri is left as it was.
                IdentifyData.VideoResourceUri = streams.ToArray();
            }

            // The poster URL takes priority, and Poster is used only as a fallback.
            string poster = ok.PosterUrl ?? ok.Poster?.ToString();

            // The poster link becomes the datum's path. OKRU has no case in
            // Request(VideoMetadataModel), so the default branch keeps any streams set above, and
            // only if there are none does the poster path become the stream.
            IdentifyData.VideoItemChannel = new ServiceDatumModel(ServicesEnum.OKRU, FileEnum.WEBPAGE, poster, source, playbackUri);
            IdentifyData.VideoItemChannel.Path = poster;
            IdentifyData.Thumbnail = ApplicationService.DefaultThumbnail;

            return await Request(IdentifyData);
        }

        /// <summary>
        /// Used when the user picks the primary choice for Vimeo. DIRECT files go to
        /// WebPlayerService. WEBPAGE files are scraped for the player configuration. Other file
        /// types get null when cleanUri starts with the marker, and otherwise go to the default
        /// builder.
        /// </summary>
        private async Task<VideoMetadataModel> RequestVimeo(ServiceDatumModel service, string cleanUri)
        {
            WebPlayerService resolver = new WebPlayerService(new ConfigService());

            if (service.FileType == FileEnum.DIRECT)
            {
                return await resolver.GetMetadata(service);
            }

            if (service.FileType != FileEnum.WEBPAGE)
            {
                if (cleanUri.StartsWith("<s140>"))
                {
                    return null;
                }

                return await Request(IdentifyData);
            }

            WebRequestController controller = new WebRequestController();

            // The scraped text is matched against a pattern, and the whole match (group 0) is
            // deserialized as the player configuration.
            string page = await controller.GetUrlFromWebPageContents(cleanUri, "<s138>");

            if (string.IsNullOrEmpty(page))
            {
                return null;
            }

            Match match = Regex.Match(page, "<s139>");

            if (!match.Success)
            {
                return await Request(IdentifyData);
            }

            PlayerConfigModel config = JsonConvert.DeserializeObject<PlayerConfigModel>(match.Groups[0].Value);

            if (config == null)
            {
                return null;
            }

            config.Request.Files.Progressive.Reverse();

            List<string> videoStreams = new();
            List<string> audioStreams = new();

            // Each progressive entry becomes a video stream and each audio entry an audio stream.
            // Both arrays are stored before Request runs, so its VIMEO WEBPAGE branch sees a
            // non-null VideoResourceUri and keeps them.
            foreach (StreamEntryModel entry in config.Request.Files.Progressive)
            {
                videoStreams.Add(entry.Url.ToString());
            }

            foreach (StreamEntryModel entry in config.Request.Files.Audio)
            {
                audioStreams.Add(entry.Url.ToString());
            }

            IdentifyData.AudioResourceUri = audioStreams.ToArray();
            IdentifyData.VideoResourceUri = videoStreams.ToArray();

            return await Request(IdentifyData);
        }

        /// <summary>
        /// Builds VideoResourceUri and the playback hints from an already identified datum.
        /// model.VideoItemChannel must not be null, because its fields are read at once. Every case
        /// that ends with break goes through FinishRequest with the local referer, origin and
        /// agent. The default case uses the datum's own PlaybackUri and no hints.
        /// </summary>
        public async Task<VideoMetadataModel> Request(VideoMetadataModel _videoData)
        {
            VideoMetadataModel model = _videoData;

            ServicesEnum service = model.VideoItemChannel.Service;
            FileEnum file = model.VideoItemChannel.FileType;
            string cleanUri = model.VideoItemChannel.Path;
            string videoId = model.VideoItemChannel.VideoId;
            string source = model.VideoItemChannel.Source;

            // EXTERNAL links are opened by the launcher and produce no model.
            if (service == ServicesEnum.EXTERNAL)
            {
                await LauncherHelper.OpenUrlAsync(cleanUri);
                return null;
            }

            string title = model.App;

            // The hints start as null. Services that set none therefore end up with an empty Hints
            // array after FinishRequest filters them.
            string playbackUri = null;
            string referer = null;
            string origin = null;
            string agent = null;
            WebRequestController controller = null;

            // A title is fetched only when none is known yet. The empty title is passed along to
            // the fetcher.
            if (string.IsNullOrEmpty(title))
            {
                MediaDataHandlingUtil fetcher = new MediaDataHandlingUtil();

                model.App = await fetcher.GetTitleAsync(service, source, title);
            }

            switch (service)
            {
                case ServicesEnum.YOUTUBE:
                    {
                        string listId = string.Empty;

                        // HttpUtility parses the whole cleanUri, not just the part after '?', so
                        // the first pair's key contains the path. For example, a/b?x=1&k=2 gives
                        // the pairs "a/b?x"=1 and k=2. The list id is therefore found only when
                        // its key comes after an '&'.
                        NameValueCollection query = cleanUri == null ? null : HttpUtility.ParseQueryString(cleanUri);

                        if (query != null)
                        {
                            listId = query["<s01>"] ?? string.Empty;
                        }

                        if (file == FileEnum.EMBED)
                        {
                            if (cleanUri == null)
                            {
                                return null;
                            }

                            // The replacements run in the order listed, so reordering them can
                            // change the result when one removed text contains another. What is
                            // left is placed into the embed format together with the list id.
                            cleanUri = cleanUri.Replace("<s02>", "");
                            cleanUri = cleanUri.Replace("<s03>", "");
                            cleanUri = cleanUri.Replace("<s04>", "");
                            cleanUri = cleanUri.Replace("<s05>", "");
                            cleanUri = cleanUri.Replace("<s06>", "");
                            cleanUri = cleanUri.Replace("<s07>", "").Trim();
                            cleanUri = cleanUri.Replace("<s08>", "").Trim();
                            cleanUri = cleanUri.Replace("<s09>", "").Trim();
                            cleanUri = cleanUri.Replace("<s10>", "").Trim();
                            cleanUri = cleanUri.Replace("<s11>", "").Trim();
                            cleanUri = cleanUri.Replace("<s12>", "").Trim();
                            cleanUri = cleanUri.Replace("<s13>", "").Trim();
                            cleanUri = cleanUri.Replace("<s14>", "").Trim();
                            cleanUri = cleanUri.Replace("<s15>", "").Trim();
                            cleanUri = cleanUri.Replace("<s16>", "").Trim();
                            cleanUri = cleanUri.Replace("<s17>", "").Trim();
                            cleanUri = cleanUri.Replace("<s18>", "").Trim();
                            cleanUri = cleanUri.Replace("<s19>", "").Trim();
                            cleanUri = cleanUri.Replace("<s20>", "").Trim();
                            cleanUri = cleanUri.Replace("<s21>", "").Trim();
                            cleanUri = Regex.Replace(cleanUri, "<s22>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s23>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s24>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s25>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s26>", "");

                            model.VideoResourceUri = new string[] { string.Format(_youtubeEmbedFormat, cleanUri, listId) };

                            // A poster is set only for short leftovers. An 11-character value gets
                            // one, while a 40-character remainder of a full URL gets none.
                            if (cleanUri.Length < 12)
                            {
                                model.Poster = _youtubeThumbnailPrefix + cleanUri;
                            }

                            playbackUri = "<s27>" + cleanUri;
                        }
                        else if (file == FileEnum.PLAYLIST)
                        {
                            // The playlist branch strips a slightly different set of texts from
                            // the embed branch, then appends the remainder to the playlist prefix.
                            // That URI serves as both the stream and the playback link, and a
                            // referer and an agent hint are added.
                            if (cleanUri == null)
                            {
                                return null;
                            }

                            cleanUri = cleanUri.Replace("<s02>", "");
                            cleanUri = cleanUri.Replace("<s03>", "");
                            cleanUri = cleanUri.Replace("<s04>", "");
                            cleanUri = cleanUri.Replace("<s05>", "");
                            cleanUri = cleanUri.Replace("<s06>", "");
                            cleanUri = cleanUri.Replace("<s28>", "").Trim();
                            cleanUri = cleanUri.Replace("<s29>", "").Trim();
                            cleanUri = cleanUri.Replace("<s07>", "").Trim();
                            cleanUri = cleanUri.Replace("<s09>", "").Trim();
                            cleanUri = cleanUri.Replace("<s10>", "").Trim();
                            cleanUri = cleanUri.Replace("<s11>", "").Trim();
                            cleanUri = cleanUri.Replace("<s12>", "").Trim();
                            cleanUri = cleanUri.Replace("<s13>", "").Trim();
                            cleanUri = cleanUri.Replace("<s30>", "").Trim();
                            cleanUri = cleanUri.Replace("<s14>", "").Trim();
                            cleanUri = cleanUri.Replace("<s15>", "").Trim();
                            cleanUri = cleanUri.Replace("<s16>", "").Trim();
                            cleanUri = cleanUri.Replace("<s18>", "").Trim();
                            cleanUri = cleanUri.Replace("<s19>", "").Trim();
                            cleanUri = cleanUri.Replace("<s20>", "").Trim();
                            cleanUri = cleanUri.Replace("<s21>", "").Trim();
                            cleanUri = Regex.Replace(cleanUri, "<s22>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s23>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s31>", "");

                            string playlist = _youtubePlaylistPrefix + cleanUri;

                            model.VideoResourceUri = new string[] { playlist };

                            referer = "<s32>";
                            agent = "<s33>";
                            playbackUri = playlist;
                        }
                        else
                        {
                            // Any other YouTube file type is played from the cleaned link as it
                            // is, with only a referer hint.
                            model.VideoResourceUri = new string[] { cleanUri };

                            referer = "<s34>";
                            playbackUri = model.VideoResourceUri[0];
                        }
                    }
                    break;

                case ServicesEnum.DAILYMOTION:
                    // Dailymotion works on videoId, not cleanUri. Each file type strips its own
                    // set of texts and uses its own prefix, and only the embed branch also sets a
                    // poster and model.ID. All three keep cleanUri as the playback link.
                    if (file == FileEnum.EMBED)
                    {
                        videoId = videoId.Replace("<s35>", "").Trim();
                        videoId = videoId.Replace("<s36>", "").Trim();
                        videoId = videoId.Replace("<s37>", "").Trim();
                        videoId = videoId.Replace("<s38>", "").Trim();
                        videoId = videoId.Replace("<s39>", "").Trim();
                        videoId = Regex.Replace(videoId, "<s40>", "");
                        videoId = Regex.Replace(videoId, "<s41>", "");
                        videoId = Regex.Replace(videoId, "<s42>", "");

                        model.VideoResourceUri = new string[] { _dailymotionEmbedPrefix + videoId };
                        model.Poster = _dailymotionThumbnailPrefix + videoId;
                        model.ID = videoId;
                    }
                    else if (file == FileEnum.DIRECT)
                    {
                        videoId = videoId.Replace("<s43>", "").Trim();
                        videoId = videoId.Replace("<s44>", "").Trim();
                        videoId = videoId.Replace("<s36>", "").Trim();
                        videoId = videoId.Replace("<s37>", "").Trim();
                        videoId = Regex.Replace(videoId, "<s45>", "");
                        videoId = Regex.Replace(videoId, "<s46>", "");
                        videoId = Regex.Replace(videoId, "<s41>", "");
                        videoId = Regex.Replace(videoId, "<s42>", "");

                        model.VideoResourceUri = new string[] { _dailymotionDirectPrefix + videoId };
                    }
                    else
                    {
                        videoId = videoId.Replace("<s47>", "").Trim();
                        videoId = videoId.Replace("<s39>", "").Trim();
                        videoId = Regex.Replace(videoId, "<s48>", "");
                        videoId = Regex.Replace(videoId, "<s49>", "");
                        videoId = Regex.Replace(videoId, "<s41>", "");
                        videoId = Regex.Replace(videoId, "<s42>", "");

                        model.VideoResourceUri = new string[] { _dailymotionPrefix + videoId };
                    }

                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.TWITCH:
                    // The stripped id forms the stream URI and is also stored as model.ID.
                    videoId = videoId.Replace("<s50>", "").Trim();
                    videoId = videoId.Replace("<s51>", "").Trim();
                    videoId = videoId.Replace("<s52>", "").Trim();
                    videoId = Regex.Replace(videoId, "<s23>", "");
                    videoId = Regex.Replace(videoId, "<s46>", "");
                    videoId = Regex.Replace(videoId, "<s26>", "");
                    videoId = Regex.Replace(videoId, "<s41>", "");

                    model.VideoResourceUri = new string[] { _twitchPrefix + videoId };
                    model.ID = videoId;

                    playbackUri = cleanUri;
                    break;

                // These services play the cleaned link directly, with no hints.
                case ServicesEnum.FACEBOOK:
                case ServicesEnum.INSTAGRAM:
                case ServicesEnum.IMGUR:
                case ServicesEnum.REDDIT:
                case ServicesEnum.DROPBOX:
                case ServicesEnum.ONEDRIVE:
                case ServicesEnum.KICK:
                    model.VideoResourceUri = new string[] { cleanUri };

                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.TWITTER:
                    // Twitter and Bilibili share the same referer and agent hints, but each strips
                    // its id in its own way and uses its own prefix.
                    videoId = Regex.Replace(videoId, "<s53>", "");
                    videoId = videoId.Replace("<s54>", "").Trim();
                    videoId = videoId.Replace("<s55>", "").Trim();
                    videoId = videoId.Replace("<s56>", "").Trim();
                    videoId = videoId.Replace("<s57>", "").Trim();
                    videoId = videoId.Replace("<s58>", "").Trim();
                    videoId = Regex.Replace(videoId, "<s59>", "");

                    model.VideoResourceUri = new string[] { _twitterPrefix + videoId };

                    referer = "<s60>";
                    agent = "<s61>";
                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.BILIBILI:
                    videoId = Regex.Replace(videoId, "<s62>", "");
                    videoId = videoId.Replace("<s63>", "").Trim();
                    videoId = videoId.Replace("<s64>", "").Trim();
                    videoId = videoId.Replace("<s65>", "").Trim();
                    videoId = videoId.Replace("<s66>", "").Trim();
                    videoId = Regex.Replace(videoId, "<s26>", "");

                    model.VideoResourceUri = new string[] { _bilibiliPrefix + videoId };

                    referer = "<s60>";
                    agent = "<s61>";
                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.TIKTOK:
                    // Embeds get only the agent hint, with referer cleared. Other TikTok links get
                    // a referer built from two joined parts and no agent.
                    if (file == FileEnum.EMBED)
                    {
                        videoId = videoId.Replace("<s67>", "");
                        videoId = videoId.Replace("<s68>", "");
                        videoId = _tiktokEmbedPrefix + videoId;

                        model.VideoResourceUri = new string[] { videoId };

                        referer = null;
                        agent = "<s61>";
                    }
                    else
                    {
                        videoId = Regex.Replace(videoId, "<s69>", "");
                        videoId = Regex.Replace(videoId, "<s70>", "");
                        videoId = _tiktokPrefix + videoId;

                        model.VideoResourceUri = new string[] { videoId };

                        referer = "<s71>";
                        referer = referer + "<s72>";
                    }

                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.SOUNDCLOUD:
                    // When the marker is present the id is stripped and prefixed. Otherwise
                    // cleanUri is reduced and wrapped between a fixed head and tail. In that case
                    // the reduced cleanUri also becomes the playback link.
                    if (videoId.Contains("<s73>"))
                    {
                        videoId = videoId.Replace("<s74>", "").Trim();
                        videoId = videoId.Replace("<s75>", "").Trim();
                        videoId = Regex.Replace(videoId, "<s76>", "");

                        model.VideoResourceUri = new string[] { _soundcloudPrefix + videoId };
                    }
                    else
                    {
                        cleanUri = Regex.Replace(cleanUri, "<s26>", "");

                        model.VideoResourceUri = new string[] { string.Format("<s77>{0}{1}", cleanUri, "<s78>") };
                    }

                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.STREAMABLE:
                    // Streamable and Odysee play the normalized Source rather than the cleaned
                    // path, and each adds a referer and an agent hint.
                    model.VideoResourceUri = new string[] { source };

                    referer = "<s79>";
                    agent = "<s80>";
                    playbackUri = source;
                    break;

                case ServicesEnum.ODYSEE:
                    model.VideoResourceUri = new string[] { source };

                    referer = "<s81>";
                    agent = "<s82>";
                    playbackUri = source;
                    break;

                case ServicesEnum.VIMEO:
                    // For WEBPAGE, a player URI is built from Source only when RequestVimeo has
                    // not already stored streams. The datum is then marked EMBED. Whatever the
                    // file type, the playback link is Source.
                    if (file == FileEnum.WEBPAGE)
                    {
                        if (model.VideoResourceUri == null)
                        {
                            cleanUri = source;
                            cleanUri = cleanUri.Replace("<s02>", "");
                            cleanUri = cleanUri.Replace("<s03>", "");
                            cleanUri = cleanUri.Replace("<s04>", "");
                            cleanUri = cleanUri.Replace("<s05>", "");
                            cleanUri = cleanUri.Replace("<s06>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s83>", "");
                            cleanUri = cleanUri.Replace("<s84>", "").Trim();
                            cleanUri = Regex.Replace(cleanUri, "<s85>", "");
                            cleanUri = Regex.Replace(cleanUri, "<s41>", "");

                            model.VideoResourceUri = new string[] { _vimeoPlayerPrefix + cleanUri };
                            model.VideoItemChannel.FileType = FileEnum.EMBED;
                        }
                    }
                    else if (file == FileEnum.DIRECT)
                    {
                        // DIRECT files use the cleaned link both as the stream and as the poster.
                        model.VideoResourceUri = new string[] { cleanUri };

                        referer = "<s86>";
                        agent = "<s61>";
                        model.Poster = cleanUri;
                    }
                    else
                    {
                        cleanUri = cleanUri.Replace("<s02>", "").Trim();
                        cleanUri = cleanUri.Replace("<s03>", "").Trim();
                        cleanUri = cleanUri.Replace("<s87>", "").Trim();
                        cleanUri = Regex.Replace(cleanUri, "<s26>", "");

                        // Other file types get a page URI from the stripped link, an origin hint,
                        // and Source as the poster.
                        model.VideoResourceUri = new string[] { _vimeoPagePrefix + cleanUri };

                        Debug.WriteLine("<s88>" + cleanUri);

                        origin = "<s89>";
                        model.Poster = model.VideoItemChannel.Source;
                    }

                    playbackUri = model.VideoItemChannel.Source;
                    break;

                case ServicesEnum.STREAMABLE_CLIPS:
                    // Streamable clips use only an agent hint. Dropbox files, the next case, use
                    // none.
                    model.VideoResourceUri = new string[] { cleanUri };

                    agent = "<s90>";
                    playbackUri = cleanUri;
                    break;

                case ServicesEnum.DROPBOX_FILES:
                    model.VideoResourceUri = new string[] { cleanUri };

                    playbackUri = cleanUri;
                    break;

                default:
                    // The default case covers WEBPAGE, OKRU and every service not listed above. A
                    // RUMBLE model with no streams gives null. Anything else is finished with the
                    // datum's current PlaybackUri and no hints.
                    await RequestRemaining(model, service, file, cleanUri, videoId, source, controller);
                    return model.VideoResourceUri == null && service == ServicesEnum.RUMBLE ? null : FinishRequest(model, model.VideoItemChannel.PlaybackUri, null, null, null);
            }

            return FinishRequest(model, playbackUri, referer, origin, agent);
        }

        /// <summary>
        /// For every service except RUMBLE, the cleaned link is used as the only stream, but only
        /// when no streams are set yet, so streams collected by a scraper are kept. RUMBLE is left
        /// untouched so that the caller can detect that it has no streams.
        /// </summary>
        private async Task RequestRemaining(VideoMetadataModel model, ServicesEnum service, FileEnum file, string cleanUri, string videoId, string source, WebRequestController controller)
        {
            await Task.CompletedTask;

            if (service != ServicesEnum.RUMBLE)
            {
                model.VideoResourceUri ??= new string[] { cleanUri };
            }
        }

        /// <summary>
        /// Final step of a successful build. Hints keep the order referer, origin, agent, with null
        /// and empty values removed, so an index does not say which kind a hint is. For example,
        /// referer "r" and agent "a" with no origin give ["r", "a"]. PlaybackUri is overwritten,
        /// Source is canonicalized, and the model is marked Ready.
        /// </summary>
        private VideoMetadataModel FinishRequest(VideoMetadataModel model, string playbackUri, string referer, string origin, string agent)
        {
            List<string> hints = new List<string> { referer, origin, agent };

            hints.RemoveAll(string.IsNullOrEmpty);

            model.Hints = hints.ToArray();
            model.VideoItemChannel.PlaybackUri = playbackUri;

            string source = UriTools.Canonicalize(model.VideoItemChannel.Source);

            model.VideoItemChannel.Source = source;

            model.Status = StatusEnum.Ready;

            return model;
        }

        /// <summary>
        /// Runs the same normalize, clean, reduce and identify steps as Request(), without
        /// extensions, analytics, dialogs or scraping, and returns the first stream URI. It returns
        /// null when the service is unknown, the builder returns nothing, or no streams result. It
        /// changes IdentifyData just as Request() does.
        /// </summary>
        public async Task<string> GetPlayableUri(string uri, ServicesEnum service)
        {
            UrlNormalizer normalizer = new();

            string value = normalizer.Normalize(uri);
            IdentifyData.VideoItemChannel.Source = value;

            value = normalizer.Clean(value);
            IdentifyData.VideoItemChannel.Path = value;

            value = value.GetPlaylistIdFromFullUrl();
            IdentifyData.VideoItemChannel.VideoId = value;

            ServiceDatumModel identified = await ServiceStore.Instance.IdentifyAsync(IdentifyData.VideoItemChannel);

            if (identified == null)
            {
                return null;
            }

            IdentifyData.VideoItemChannel = identified;

            // For an EXTERNAL datum, this call also opens the link in the launcher before
            // returning null.
            VideoMetadataModel metadata = await Request(IdentifyData);

            if (metadata?.VideoResourceUri == null || metadata.VideoResourceUri.Length == 0)
            {
                return null;
            }

            return metadata.VideoResourceUri[0];
        }

        /// <summary>
        /// Adjusts the stream arrays of an existing model for a concrete media link, choosing the
        /// branch by markers in the link. Only the first matching branch runs. If no marker
        /// matches, the model's own values are written back unchanged.
        /// </summary>
        public async Task<VideoMetadataModel> RequestFromUri(string uri, VideoMetadataModel model)
        {
            string[] audio = model?.AudioResourceUri;
            string[] meta = model?.VideoResourceUri;
            string thumbnail = model?.Thumbnail;
            string pattern = null;
            int index = 0;

            if (uri.Contains("<s143>"))
            {
                // Branches that fill audio with a single empty string leave the audio array
                // non-null but holding one empty entry, and place the link, rewritten in some
                // branches, as the only video stream.
                audio = new string[] { string.Empty };
                pattern = "<s144>";
                meta = new string[] { Regex.Replace(uri, pattern, "<s145>") };
            }
            else if (uri.Contains("<s146>"))
            {
                audio = new string[] { string.Empty };
                meta = new string[] { uri };
            }
            else if (uri.Contains("<s147>"))
            {
                // The video slot is filled first, and the audio slot only when video was already
                // set and audio is still null. So the first such link becomes video and a second
                // one becomes audio. When both are set, nothing changes.
                if (meta == null)
                {
                    meta = new string[] { uri };
                }
                else if (audio == null)
                {
                    audio = new string[] { uri };
                }
            }
            else if (uri.Contains("<s148>")
                || uri.Contains("<s149>")
                || uri.Contains("<s150>")
                || uri.Contains("<s151>")
                || uri.Contains("<s152>")
                || uri.Contains("<s153>"))
            {
                audio = new string[] { string.Empty };
                meta = new string[] { uri };
            }
            else if (uri.Contains("<s154>") || uri.Contains("<s155>"))
            {
                uri = Regex.Replace(uri, "<s156>", "");

                audio = new string[] { string.Empty };
                meta = new string[] { uri };
            }
            else if (uri.Contains("<s157>")
                || uri.Contains("<s158>")
                || uri.Contains("<s159>")
                || uri.Contains("<s160>")
                || uri.Contains("<s161>"))
            {
                audio = new string[] { string.Empty };
                meta = new string[] { uri };
            }
            else if (uri.Contains("<s162>"))
            {
                // A null response is turned into an empty string, which Json.NET deserializes to
                // null. That makes the method return the model unchanged.
                string response = await new WebRequestController().GetUrlFromWebPageContents(uri, "<s163>");

                BloggerDatumModel blogger = JsonConvert.DeserializeObject<BloggerDatumModel>(response ?? string.Empty);

                if (blogger == null)
                {
                    return model;
                }

                thumbnail = ApplicationService.DefaultThumbnail;
                audio = new string[] { string.Empty };
                // The video array is sized to the number of streams and filled in order through
                // index. A thumbnail is also supplied, because this source gives none.
                meta = new string[blogger.Streams.Count];

                foreach (BloggerModelStream stream in blogger.Streams)
                {
                    meta[index] = stream.PlayUrl.ToString();
                    index++;
                }
            }
            else if (uri.Contains("<s164>"))
            {
                // The model is reclassified as a YouTube embed and sent through the full builder,
                // which, unlike the other branches, also runs FinishRequest.
                model.VideoItemChannel.Service = ServicesEnum.YOUTUBE;
                model.VideoItemChannel.FileType = FileEnum.EMBED;

                return await Request(model);
            }
            else if (uri.Contains("<s165>") || uri.Contains("<s166>") || uri.Contains("<s167>"))
            {
                audio = new string[] { string.Empty };
                meta = new string[] { uri };
            }

            // All non-returning branches end here, writing the chosen arrays and thumbnail back
            // into the same model that was passed in.
            model.VideoResourceUri = meta;
            model.AudioResourceUri = audio;
            model.Thumbnail = thumbnail;

            return model;
        }
    }
}
