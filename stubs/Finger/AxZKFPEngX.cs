// Stand-in for the ZK fingerprint engine ActiveX (AxZKFPEngXControl.AxZKFPEngX): a plain Control with the
// members frm_FingerRegister calls. There is no finger reader here, so InitEngine reports failure (1)
// and the form shows that the reader is not connected; no enroll event is ever raised.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxZKFPEngXControl
{
    public class IZKFPEngXEvents_OnImageReceivedEvent { public bool aImageValid; }
    public class IZKFPEngXEvents_OnFeatureInfoEvent { public int aQuality; }
    public class IZKFPEngXEvents_OnEnrollEvent { public bool actionResult; public object aTemplate; }
    public delegate void IZKFPEngXEvents_OnImageReceivedEventHandler(object sender, IZKFPEngXEvents_OnImageReceivedEvent e);
    public delegate void IZKFPEngXEvents_OnFeatureInfoEventHandler(object sender, IZKFPEngXEvents_OnFeatureInfoEvent e);
    public delegate void IZKFPEngXEvents_OnEnrollEventHandler(object sender, IZKFPEngXEvents_OnEnrollEvent e);

    public class AxZKFPEngX : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public bool IsRegister { get; private set; }
        public int EnrollCount { get; set; } = 3;
        public int EnrollIndex { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public int LowestQuality { get; set; }
        public int LastQuality { get; private set; }
        public int FakeFunOn { get; set; }
        public string FPEngineVersion { get; set; }

        public event IZKFPEngXEvents_OnImageReceivedEventHandler OnImageReceived;
        public event IZKFPEngXEvents_OnFeatureInfoEventHandler OnFeatureInfo;
        public event IZKFPEngXEvents_OnEnrollEventHandler OnEnroll;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>No reader is attached: 1 (failure).</summary>
        public int InitEngine() => 1;
        public void EndEngine() { IsRegister = false; }
        public void BeginEnroll() { IsRegister = true; EnrollIndex = 1; }
        public void CancelEnroll() { IsRegister = false; }
        public void PrintImageAt(int hdc, int x, int y, int width, int height) { }
        public string GetTemplateAsStringEx(string version) => "";
        public int CreateFPCacheDB() => 0;
        public void FreeFPCacheDB(int handle) { }
        public object DecodeTemplate1(string template) => template;
        public int AddRegTemplateToFPCacheDB(int handle, int fpid, object template) => 0;
        public int AddRegTemplateStrToFPCacheDB(int handle, int fpid, string template) => 0;
        public int RemoveRegTemplateFromFPCacheDB(int handle, int fpid) => 0;
        public int IdentificationInFPCacheDB(int handle, object template, ref int score, ref int processedFPNumber) => -1;
    }
}
