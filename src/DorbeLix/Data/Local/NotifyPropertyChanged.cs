/*
 * Gives data objects a Notify method that raises one static event, so every subscriber hears a
 * change from any instance.
 */
using System;

namespace DorbeLix.Data.Local
{
    [Serializable]
    public class NotifyPropertyChanged
    {
        public delegate void PropertyChangedEvent();
        public static event PropertyChangedEvent OnPropertyChanged;

        public void Notify()
        {
            if(OnPropertyChanged != null)
            {
                OnPropertyChanged();
            }
        }
    }
}
