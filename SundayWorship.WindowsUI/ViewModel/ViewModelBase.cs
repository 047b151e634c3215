using System.ComponentModel;

namespace SundayWorship.WindowsUI.ViewModel
{
    /// <summary>
    /// Base of the view models: the model they present and change notification for the views
    /// bound to them.
    /// </summary>
    public class ViewModelBase<TModel> : INotifyPropertyChanged
    {
        public TModel Model { get; protected set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
