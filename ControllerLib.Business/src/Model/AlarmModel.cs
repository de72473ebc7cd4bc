/*
 * Holds one alarm record for data binding: its type, client handle, time, alarm type, language
 * code and description. Only the language code and description raise change notification.
 */
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    public class AlarmModel : INotifyPropertyChanged, IDisposable
    {
        private string _LanguageCode = "";
        private string _Description = "";

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
        }

        public int Type { get; set; }

        public int ClientHandle { get; set; }

        public DateTime AlarmTime { get; set; }

        /// <summary>
        /// Only LanguageCode and Description notify listeners. A change to the auto-properties
        /// reaches a bound view only when that view reads the value again.
        /// </summary>
        public string LanguageCode
        {
            get { return _LanguageCode; }
            set
            {
                _LanguageCode = value;
                OnPropertyChanged("LanguageCode");
            }
        }

        public string AlarmType { get; set; }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }
    }
}
