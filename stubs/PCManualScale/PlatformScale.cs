// Stand-in for the PCManualScale driver of the serial platform scale (a device that is not here),
// written from its caller ManualScaleEx: it reads the weight the scale sends as ASCII text on the
// serial port, reports it, and while weighing reports whether the net weight is in range.
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace PCManualScale.Model
{
    public class SerialPortModel
    {
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int Parity { get; set; }
        public int DataBits { get; set; }
        public int StopBits { get; set; }
    }

    public class PlatformScaleModel
    {
        public decimal PreSumWeight { get; set; }
        public decimal ZeroUpperlimit { get; set; }
        public decimal ZeroLowerlimit { get; set; }
        public decimal ZeroStableTimes { get; set; }
        public decimal WeightStableTimes { get; set; }
        public bool IsManualTare { get; set; }
        public decimal OverproofUp { get; set; }
        public decimal OverproofDown { get; set; }
    }
}

namespace PCManualScale.CustomScale
{
    using PCManualScale.Model;

    public abstract class PlatformScale
    {
        public delegate void StateHandler(bool state);
        public delegate void WeightHandler(decimal weight);

        public event StateHandler ERealState, EZeroingCompleted, EWeightInRange, EWeightOverRange, EWeightUnderRange;
        public event WeightHandler ERealWeight, EWeightUpLoadCompleted;

        public PlatformScaleModel platformScaleModel { get; } = new PlatformScaleModel();
        public bool ScaleMetering { get; private set; }
        public bool IsZeroing { get; private set; }

        private decimal weight;
        private int range = -2;
        private SerialPort port;

        protected PlatformScale(SerialPortModel model)
        {
            try
            {
                port = new SerialPort(model.PortName, model.BaudRate, (Parity)model.Parity, model.DataBits, (StopBits)model.StopBits);
                port.DataReceived += (s, e) => Received(port.ReadExisting());
                port.Open();
            }
            catch (Exception)
            {
                ERealState?.Invoke(false);
            }
        }

        private void Received(string text)
        {
            Match m = Regex.Match(text, @"-?\d+(\.\d+)?");
            if (!m.Success) return;
            weight = decimal.Parse(m.Value, CultureInfo.InvariantCulture);
            ERealState?.Invoke(true);
            ERealWeight?.Invoke(weight);
            if (!ScaleMetering) return;
            decimal net = weight - platformScaleModel.PreSumWeight;
            int now = net > platformScaleModel.OverproofUp ? 1 : net < platformScaleModel.OverproofDown ? -1 : 0;
            if (now == range) return;
            range = now;
            (now == 1 ? EWeightOverRange : now == -1 ? EWeightUnderRange : EWeightInRange)?.Invoke(true);
        }

        /// <summary>Starts weighing one material: the net weight must start inside the zero limits.</summary>
        public void WeighingStart()
        {
            decimal net = weight - platformScaleModel.PreSumWeight;
            IsZeroing = net >= platformScaleModel.ZeroLowerlimit && net <= platformScaleModel.ZeroUpperlimit;
            range = -2;
            ScaleMetering = true;
            EZeroingCompleted?.Invoke(IsZeroing);
        }

        /// <summary>Ends weighing and uploads the weight on the scale.</summary>
        public void WeighingStop()
        {
            ScaleMetering = false;
            EWeightUpLoadCompleted?.Invoke(weight);
        }
    }

    public class PlatformScaleSmall : PlatformScale
    {
        public PlatformScaleSmall(SerialPortModel model) : base(model) { }
    }

    public class PlatformScaleBig : PlatformScale
    {
        public PlatformScaleBig(SerialPortModel model) : base(model) { }
    }
}
