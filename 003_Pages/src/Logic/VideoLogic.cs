/*
 * Holds the state of one video or window playback session: ID, title, metadata, flags for playing,
 * favorite and locked, transparency, auto-position, and references to the player and chat windows.
 * The constructor only records the title and metadata, so InitializeTasks must run next to fill
 * the ID and the flags from the stored playlist, app settings and config. IsPlaying,
 * HasSavedFavorite and HasLocked raise PropertyChanged through private forwarding properties, and
 * only when their value actually changes.
 */
using Microsoft.UI.Composition;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.Services;
using Windows.UI.Notifications;
using Windows.UI.ViewManagement;

namespace rallaLio.Logic
{
    public sealed partial class VideoLogic : INotifyPropertyChanged, IVideoSession
    {
        // Declare PropertyChangedEventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        // Private fields for the properties
        private string _ID;
        private string _TITLE;
        private double _transparencyValue;
        private bool _isPlaying;
        private bool _hasSavedFavorite;
        private bool _hasLocked;
        private bool _isAutoPositionEnabled = false;
        private VideoPlayerWindow _videoWindow;
        private uplayer.ChatWindow _chatWindow;
        private VideoMetadataModel _video;

        /// <summary>
        /// Accepts either a VideoMetadataModel, used as is, or a WindowsModel, wrapped in new
        /// metadata whose only file type is Window. For any other data METADATA stays null, and
        /// InitializeTasks reads METADATA, so data must be one of these two types.
        /// </summary>
        public VideoLogic(object data, string title)
        {
            TITLE = title;
            if (data is VideoMetadataModel model)
            {
                METADATA = model;
            }
            else if (data is WindowsModel window)
            {
                METADATA = new VideoMetadataModel();
                METADATA.Window = window;
                METADATA.FileTypes = new List<FileEnum>();
                METADATA.FileTypes.Add(FileEnum.Window);
            }
        }

        public async Task InitializeTasks()
        {
            // A playlist is created first when none is stored, because CheckIfHasSaved walks it.
            if (JsonService.LoadPlaylistModel().Playlist == null)
            {
                await GTaskService.InitializePlaylist();
            }

            // Window sessions take their ID from the window and skip the favorite and lock checks,
            // so both flags stay false for them.
            if (METADATA.Window == null)
            {
                ID = METADATA.ID;
                CheckIfHasSaved();
                CheckIfLocked();
            }
            else
            {
                ID = METADATA.Window.ID;
            }

            IsPlaying = false;
            // Falls back to false when no app settings are loaded.
            IsAutoPositionEnabled = ApplicationService.AppSettingModel?.VideoAutoPosition ?? false;
            // Reads the normal transparency from config on each initialization; the token must
            // convert to double.
            TransparencyValue = (double)JsonService.loadconfigjson()["Transparency"]["Normal"]["Value"];
        }

        /// <summary>
        /// Walks every group's items and their direct children for an entry with this ID. It only
        /// ever sets HasLocked to true, never back to false.
        /// </summary>
        private void CheckIfLocked()
        {
            var obj = JsonService.LoadPlaylistModel().Model;
            var groups = obj.Groups;

            foreach (var group in groups)
            {
                foreach (var item in group.Items)
                {
                    if (item.Id == ID)
                    {
                        HasLocked = true;
                        // break leaves only the innermost loop, so scanning continues through the
                        // remaining items and groups. Setting true again raises no event, because
                        // the setter ignores unchanged values.
                        break;
                    }
                    else
                     if(item.Items != null)
                        {
                        foreach(var i in item.Items)
                        {
                            if(i.Id == ID)
                            {
                                HasLocked = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marks the video as a favorite when any top-level playlist entry has this ID; nested
        /// entries are not searched.
        /// </summary>
        private void CheckIfHasSaved()
        {
            var obj = JsonService.LoadPlaylistModel();

            foreach(var item in obj.Playlist)
            {
                if (item.Id == ID)
                {
                    HasSavedFavorite = true;
                    break;
                }
            }
        }
        // Public methods for the properties with getters and setters
        public string ID
        {
            get => _ID;
            set => _ID = value;
        }
        public string TITLE
        {
            get => _TITLE;
            set => _TITLE = value;
        }
        public int VOLUME
        {
            // Not cached: each get reloads config and casts its Volume token to int.
            get => (int)JsonService.loadconfigjson()["Volume"];
        }
        public double TransparencyValue
        {
            get => _transparencyValue;
            set => _transparencyValue = value;
        }

        /// <summary>
        /// Public flags forward to private properties whose setters raise PropertyChanged only on a
        /// real change, so assigning the same value again notifies nobody.
        /// </summary>
        public bool IsPlaying
        {
            get => isPlaying;
            set => isPlaying = value;
        }

        private bool isPlaying
        {
            get => _isPlaying;
            set
            {
                if (_isPlaying != value)
                {
                    _isPlaying = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPlaying)));
                }
            }
        }

        public bool HasSavedFavorite
        {
            get => hasSavedFavorite;
            set => hasSavedFavorite = value;
        }

        private bool hasSavedFavorite
        {
            get => _hasSavedFavorite;
            set
            {
                if (_hasSavedFavorite != value)
                {
                    _hasSavedFavorite = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasSavedFavorite)));
                }
            }
        }
        public bool HasLocked
        {
            get => hasLocked;
            set => hasLocked = value;
        }

        private bool hasLocked
        {
            get => _hasLocked;
            set
            {
                if(_hasLocked != value)
                {
                    _hasLocked = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasLocked)));
                }
            }
        }
        public bool IsAutoPositionEnabled
        {
            get => autoPositionEnabled;
            set => autoPositionEnabled = value;
        }

        /// <summary>
        /// Unlike the other flags, this setter raises no PropertyChanged, so bound views do not see
        /// later changes.
        /// </summary>
        private bool autoPositionEnabled
        {
            get => _isAutoPositionEnabled;
            set
            {
                _isAutoPositionEnabled = value;
            }
        }
        /// <summary>
        /// A plain stored reference; this class neither creates nor closes the window.
        /// </summary>
        public VideoPlayerWindow? VideoWindow
        {
            get => _videoWindow;
            set => _videoWindow = value;
        }
        public uplayer.ChatWindow ChatWindow
        {
            get => _chatWindow;
            set => _chatWindow = value;
        }
        public VideoMetadataModel METADATA
        {
            get => _video;
            set => _video = value;
        }

        public event EventHandler OnPlaylistLoaded;
    }
}
