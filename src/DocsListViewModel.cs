/*
 * Holds bindable state for one document entry: button captions, an enabled flag, the download flag
 * and progress, plus the underlying DocumentTable. Setters for the button and download members
 * raise PropertyChanged, so bound controls refresh as those values change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;


namespace ZenreNex
{
    public class DocsListViewModel : INotifyPropertyChanged
    {
        private bool _isDownloading;
        private float _downloadingProgress;
        private string _button1;
        private string _button2;
        private bool _button2Enabled;
        private string _documenttitleShow;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// These auto-properties and DocumentTitleShow raise no notification, so a bound view sees
        /// only the value present when the binding first reads it.
        /// </summary>
        public int ButtonWidth { get; set; }
        public int ProgressBarWidth { get; set; }
       
        public string DocumentTitleShow
        { get { return _documenttitleShow; }
           set
        {this._documenttitleShow = value;}
        }

        public DocumentTable Document { get; set; }

         public string Button1
        {
            get { return _button1; }
            set
            {
                _button1 = value;
                OnPropertyChanged("Button1");
            }
        }
        public string Button2
        {
            get { return _button2; }
            set
            {
                _button2 = value;
                OnPropertyChanged("Button2");
            }
        }
        public bool Button2Enabled
        {
            get { return _button2Enabled; }
            set
            {
                _button2Enabled = value;
                OnPropertyChanged("Button2Enabled");
            }
        }

        public bool isDownloading
        {
            get { return _isDownloading; }
            set
            {
                _isDownloading = value;
                OnPropertyChanged("isDownloading");
            }
        }
        /// <summary>
        /// The event is raised on every assignment, even when the value is unchanged, so each
        /// progress update reaches bound controls.
        /// </summary>
        public float downloadingProgress
        {
            get { return _downloadingProgress; }
            set
            {
                _downloadingProgress = value;
                OnPropertyChanged("downloadingProgress");
            }
        }
    }
}
