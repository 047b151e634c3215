namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// What the splash screen says while the program starts.
    /// </summary>
    public class SplashScreenViewModel : ViewModel.ViewModelBase<object>
    {
        private string m_progressMessage = string.Empty;

        public string ProgressMessage
        {
            get { return m_progressMessage; }
            set
            {
                m_progressMessage = value;
                OnPropertyChanged(nameof(ProgressMessage));
            }
        }
    }
}
