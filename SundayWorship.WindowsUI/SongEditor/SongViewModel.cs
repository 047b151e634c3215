using System;
using System.IO; // Path class
using System.Windows.Forms; // for BindingSource
using SundayWorship.Configuration;
using SundayWorship.TextContent;
using SundayWorship.WindowsUI.ViewModel;
using ItemChangedEventArgs = SundayWorship.TextContent.ItemChangedEventArgs;

namespace SundayWorship.WindowsUI.SongEditor
{
    public sealed class SongViewModel : ViewModelBase<ISong>
    {
        #region fields ====================================================
        /// <summary>
        /// This is the song passed in, which only receives the edits when GetUpdatedSong copies
        /// them across.
        /// </summary>
        private readonly ISong m_originalSong;

        // These two objects are used to support the combo box in Add/Edit Song
        // for adding a soundtrack reference
        private BindingSource m_storeFilenamesDataSource;
        private int m_selectedSoundTrack;
        #endregion

        #region construction ==============================================
        public SongViewModel(ISong song)
        {
            // retain for the sake of easy editing
            m_originalSong = song;

            // everything really occurs on a song clone, so we can modify it as needed
            Model = (ISong)((ICloneable)song).Clone();

            InitialiseSoundTracksDataSource();
        }
        #endregion

        #region properties ================================================

        /// <summary>
        /// user-entered title
        /// </summary>
        public string Title
        {
            set
            {
                Model.Title = value;
                OnPropertyChanged("Title");
                // OK depends on the title, so the bound button is told to refresh whenever the
                // title changes.
                OnPropertyChanged("AllowOK");
            }
            get
            {
                return Model.Title;
            }
        }

        /// <summary>
        /// user-entered lyrics
        /// </summary>
        public string Lyrics
        {
            set
            {
                Model.Lyrics = value;
                OnPropertyChanged("Lyrics");
            }
            get
            {
                return Model.Lyrics;
            }
        }

        /// <summary>
        /// allow dismissal of the dialog with OK
        /// </summary>
        public bool AllowOK
        {
            get
            {
                // An empty or null title keeps the dialog from being dismissed with OK.
                return !string.IsNullOrEmpty(Model.Title);
            }
        }

        /// <summary>
        /// get or set whether this song uses custom text options - we indicate this by
        /// having a custom options object
        /// </summary>
        public bool UseCustomOptions
        {
            set
            {
                // Switching custom options on always starts from fresh option objects, and
                // switching them off drops whatever was entered before.
                Model.Options = value ? new TextOptions() : null;
                Model.BackgroundOptions = value ? new BackgroundOptions() : null;
                OnPropertyChanged("CurrentTextOptions");
                OnPropertyChanged("CurrentBackgroundOptions");
            }
            get
            {
                return Model.Options != null;
            }
        }

        /// <summary>
        /// we want the bindings to point to our options in the song.  If we don't
        /// have custom options, we will point the bindings to our default options
        /// </summary>
        public TextOptions CurrentTextOptions
        {
            set
            {
                Model.Options = value;
                OnPropertyChanged("CurrentTextOptions");
            }
            get
            {
                // With no custom options this returns the shared song defaults object rather than
                // a copy.
                return UseCustomOptions ? Model.Options : SundayWorshipSystem.Options.SongsOptions.TextOptions;
            }
        }

        /// <summary>
        /// we want the bindings to point to our background options in the song.  If we don't
        /// have custom options, we will point the bindings to our default options
        /// </summary>
        public BackgroundOptions CurrentBackgroundOptions
        {
            get
            {
                // The background options fall back to the shared defaults independently of the
                // text options, so each is checked on its own.
                return Model.BackgroundOptions == null ?
                    SundayWorshipSystem.Options.SongsOptions.BackgroundOptions :
                    Model.BackgroundOptions;
            }
            set
            {
                Model.BackgroundOptions = value;
                OnPropertyChanged("CurrentBackgroundOptions");
            }
        }

        /// <summary>
        /// return or set the soundtrack filename
        /// </summary>
        public string SoundTrackFilename
        {
            get
            {
                if (Model.StoreSoundTrackFileName != null)
                {
                    // Only the file name part is shown, so a stored path displays as just its last
                    // segment.
                    return Path.GetFileName(Model.StoreSoundTrackFileName);
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // if the user typed an invalid name, add it to the combo
                if (!m_storeFilenamesDataSource.Contains(Path.GetFileName(value)) && !string.IsNullOrEmpty(value))
                {
                    // A name not already in the store is appended, and its new index becomes the
                    // selection. Setting the selection writes the same name back through this
                    // setter, where it is now found and not added again.
                    SelectedSoundTrack = m_storeFilenamesDataSource.Add(Path.GetFileName(value));
                }
                // if the user clears the string, clear the selection
                if (string.IsNullOrEmpty(value))
                {
                    // A selection of -1 disables soundtrack removal.
                    SelectedSoundTrack = -1;
                }
                // else we do nothing (value must be right as it came from the
                // selection in the combo box)

                Model.StoreSoundTrackFileName = value;

                // because this could set off the selection index set method, put these
                // after the above code
                OnPropertyChanged("SoundTrackStoreEntries");
                OnPropertyChanged("AllowRemoveSong");
            }
        }

        /// <summary>
        /// allow song removal
        /// </summary>
        public bool AllowRemoveSong
        {
            get
            {
                return m_selectedSoundTrack >= 0;
            }
        }
        #endregion

        #region methods ===================================================

        /// <summary>
        /// copy the edits onto the original song and return it
        /// </summary>
        public ISong GetUpdatedSong()
        {
            // copy our local model updates onto the original song
            m_originalSong.Update(Model);

            return m_originalSong;
        }

        /// <summary>
        /// update the enclosed song
        /// </summary>
        public void UpdateSong()
        {
            // The original song must be a Song, since this cast throws for any other ISong.
            SundayWorshipSystem.SongDatabase.AddSong((Song)GetUpdatedSong());

            // Saving can change the stored soundtrack list, so the combo box is told to reload its
            // entries.
            OnPropertyChanged("SoundTrackStoreEntries");

            // make sure any changes in song selection in the dropdown are set off
            OnPropertyChanged("SelectedSoundTrack");
        }

        /// <summary>
        /// loads the list of sound files in our store
        /// </summary>
        private void InitialiseSoundTracksDataSource()
        {
            m_storeFilenamesDataSource = new BindingSource();
            m_storeFilenamesDataSource.DataSource = new FilenameList(SundayWorshipSystem.SongDatabase.SoundTrackStoreEntries);

            // The selection starts at -1 so that a song with no soundtrack, or one not found in
            // the store, has no selection and removal stays disabled.
            SelectedSoundTrack = -1;

            if (!string.IsNullOrEmpty(SoundTrackFilename))
            {
                // IndexOf returns -1 when the song's file name is not among the store entries.
                SelectedSoundTrack = m_storeFilenamesDataSource.IndexOf(SoundTrackFilename);
            }
        }

        /// <summary>
        /// soundtrack filenames currently in the song DB
        /// </summary>
        public BindingSource SoundTrackStoreEntries
        {
            get
            {
                return m_storeFilenamesDataSource;
            }
        }

        /// <summary>
        /// get or set the selected track number
        /// </summary>
        public int SelectedSoundTrack
        {
            get
            {
                return m_selectedSoundTrack;
            }
            set
            {
                // The index is stored before the name is copied, because the name setter can call
                // back into this setter with the new index.
                m_selectedSoundTrack = value;
                // A negative index, or an empty store, leaves the song's soundtrack file name
                // unchanged.
                if ((value >= 0) && (m_storeFilenamesDataSource.Count > 0))
                {
                    SoundTrackFilename = m_storeFilenamesDataSource[value] as string;
                }
                OnPropertyChanged("SelectedSoundTrack");
                OnPropertyChanged("AllowRemoveSong");
            }
        }
        #endregion
    }
}
