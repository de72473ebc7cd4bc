/*
 * Keeps the set of active alarms and shows it to a WPF view in two forms: a comma-joined
 * ErrorMessage and a UI-thread copy in AlarmLists. Callers pass each alarm item's boolean state to
 * AlarmChange, which adds or removes an AlarmModel in the private PList, keyed by type and client
 * handle. The list's insert and delete events, or a direct call from ChangeLanguage, run
 * AlarmModels_OnChange. That handler rebuilds the message and queues a rebuild of AlarmLists on
 * the dispatcher. Exceptions are logged rather than thrown.
 */
using Common;
using ControllerLib.Business.Convert;
using ControllerLib.Business.Model;
using Opc.Ua.Reference.Client.Device;
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ControllerLib.Business.Component
{
    public class AlarmNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Holds the comma-separated descriptions of the active alarms and is rebuilt by
        /// AlarmModels_OnChange; the setter raises PropertyChanged on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                if (_ErrorMessage != value)
                {
                    _ErrorMessage = value;
                }
                OnPropertyChanged("ErrorMessage");
            }
        }
        string _ErrorMessage = "";

        public double FromStation
        {
            get { return _FromStation; }
            set
            {
                if (_FromStation != value)
                {
                    _FromStation = value;
                }
                OnPropertyChanged("FromStation");
            }
        }
        double _FromStation = 1920;

        /// <summary>
        /// Starts at 1920 and 96 respectively, and the constructor can overwrite both from
        /// configuration.
        /// </summary>
        public int WidthSpeed
        {
            get { return _WidthSpeed; }
            set
            {
                if (_WidthSpeed != value)
                {
                    _WidthSpeed = value;
                }
                OnPropertyChanged("WidthSpeed");
            }
        }
        int _WidthSpeed = 96;


        public AlarmNotify(Dictionary<int, Dictionary<string, string>> AlarmLanguage, Dictionary<string, string> systemConfig)
        {
            try
            {
                this.AlarmLanguage = AlarmLanguage;
                AlarmLists = new AsyncObservableCollection<AlarmModel>();
                AlarmModels = new PList<AlarmModel>();
                // Subscribing to both events before any alarm arrives means every insert into or
                // deletion from the list runs AlarmModels_OnChange.
                AlarmModels.OnInsert += AlarmModels_OnChange;
                AlarmModels.OnDelete += AlarmModels_OnChange;
                if (systemConfig != null && systemConfig.Count > 0)
                {
                    // Both keys must be present, so with only one of them neither setting is
                    // applied; an unparsable value falls back to its default, so "abc" for
                    // AlarmMovingSpeed leaves WidthSpeed at 96.
                    if (systemConfig.ContainsKey("AlarmInitialPosition") && systemConfig.ContainsKey("AlarmMovingSpeed"))
                    {
                        double Position = 1920;
                        // TryParse leaves 0 in Position on failure, so the default has to be
                        // reassigned explicitly.
                        if (!double.TryParse(systemConfig["AlarmInitialPosition"].ToString(), out Position)) Position = 1920;
                        this.FromStation = Position;
                        int Speed = 96;
                        if (!int.TryParse(systemConfig["AlarmMovingSpeed"].ToString(), out Speed)) Speed = 96;
                        this.WidthSpeed = Speed;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
            }
        }

        /// <summary>
        /// An alarm is identified by Type plus the item's ClientHandle. Value true with no existing
        /// entry and a non-blank Description adds one, while true for an existing entry is ignored,
        /// so repeats never duplicate it. Value false removes the entry if one exists. A Value that
        /// is not a bool makes the cast throw, and the exception is caught and logged.
        /// </summary>
        public void AlarmChange(int Type, Item AlarmItem)
        {
            try
            {
                AlarmModel mo = AlarmModels.Where(c => c.Type == Type && c.ClientHandle == AlarmItem.ClientHandle).FirstOrDefault();
                if ((bool)AlarmItem.Value == true && mo == null && string.IsNullOrWhiteSpace(AlarmItem.Description) == false)
                {
                    // With Type 3 and LanguageCode "E1", the text comes from
                    // AlarmLanguage[3]["E1"] when that inner entry exists; a missing or null inner
                    // dictionary or a missing code falls back to AlarmItem.Description.
                    // LanguageCode is stored so that ChangeLanguage can look the text up again.
                    AlarmModels.Add(new AlarmModel()
                    {
                        AlarmTime = DateTime.Now,
                        ClientHandle = AlarmItem.ClientHandle,
                        AlarmType = AlarmItem.Type,
                        Type = Type,
                        Description = AlarmLanguage.ContainsKey(Type) && AlarmLanguage[Type]!=null?(AlarmLanguage[Type].ContainsKey(AlarmItem.LanguageCode)?AlarmLanguage[Type][AlarmItem.LanguageCode].ToString(): AlarmItem.Description): AlarmItem.Description,
                        LanguageCode=AlarmItem.LanguageCode
                    });
                }
                else if ((bool)AlarmItem.Value == false && mo != null)
                {
                    AlarmModels.Remove(mo);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
            }
        }

        /// <summary>
        /// Looks up each active alarm's Description again in the current contents of AlarmLanguage,
        /// which is the caller's dictionary held by reference, so the caller can edit its entries
        /// and then call this. Alarms with no matching entry keep their present text. The handler
        /// is then invoked directly with null arguments, because changing descriptions inserts or
        /// deletes nothing and so raises no list event.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                if (AlarmModels != null)
                {
                    foreach (AlarmModel mo in AlarmModels)
                    {
                        mo.Description = AlarmLanguage.ContainsKey(mo.Type) && AlarmLanguage[mo.Type] != null ? (AlarmLanguage[mo.Type].ContainsKey(mo.LanguageCode) ? AlarmLanguage[mo.Type][mo.LanguageCode].ToString() : mo.Description) : mo.Description;
                    }
                    AlarmModels_OnChange(null, null);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
            }
        }

        Dictionary<int, Dictionary<string, string>> AlarmLanguage { get; }
        PList<AlarmModel> AlarmModels { get; set; }
        public AsyncObservableCollection<AlarmModel> AlarmLists { get; set; }

        private void AlarmModels_OnChange(object sender, NListEventArgs<AlarmModel> e)
        {
            try
            {
                // With descriptions "A" and "B" this yields "A,B", and with no active alarms it
                // yields an empty string.
                ErrorMessage = string.Join(",", AlarmModels.Select(a => a.Description));
                OnPropertyChanged("ErrorMessage");
                RefreshAlarmList();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
            }
        }
        /// <summary>
        /// The lock is held only while the callback is queued. The callback runs later on the UI
        /// thread, takes no lock itself, and reads AlarmModels as it stands at that moment. It
        /// clears AlarmLists and refills it with new AlarmModel copies, so the bound collection
        /// never shares instances with the internal list.
        /// </summary>
        private void RefreshAlarmList()
        {
            try
            {
                lock (MachineAttribute.ListLock)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            AlarmLists.Clear();
                            foreach (AlarmModel mo in AlarmModels)
                            {
                                AlarmLists.Add(new AlarmModel()
                                {
                                    AlarmTime = mo.AlarmTime,
                                    Type = mo.Type,
                                    ClientHandle = mo.ClientHandle,
                                    AlarmType = mo.AlarmType,
                                    LanguageCode = mo.LanguageCode,
                                    Description = mo.Description
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCUA);
            }
        }
        public void Dispose()
        {
        }
    }
}
