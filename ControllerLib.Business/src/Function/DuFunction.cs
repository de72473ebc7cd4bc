/*
 * Runs a countdown on a System.Timers.Timer and raises TimeElapsedComplete when the interval
 * passes. The constructor sets the interval but leaves the timer disabled, so nothing happens
 * until Start is called.
 */
using Common;
using System.Timers;

namespace ControllerLib.Business.Function
{
    public class DuFunction
    {       
        /// <summary>
        /// 倒计时过程回调委托
        /// </summary>
        public delegate void DountdownEventArgs();

        /// <summary>
        /// 倒计时过程回调事件
        /// </summary>
        public event DountdownEventArgs TimeElapsedComplete;
        public System.Timers.Timer timersTimer;


        public DuFunction(int TimeOut)
        {
            timersTimer = new System.Timers.Timer();
            timersTimer.Enabled = false;
            // TimeOut is in milliseconds; Interval rejects zero or negative values with
            // ArgumentException.
            timersTimer.Interval = TimeOut;
            timersTimer.Elapsed += new ElapsedEventHandler(TimersTimer_Elapsed);
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so TimeElapsedComplete handlers run there too and
        /// must marshal to the UI thread before touching controls. The timer is halted first so the
        /// countdown does not repeat.
        /// </summary>
        private void TimersTimer_Elapsed(object sender,ElapsedEventArgs e)
        {
            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
            }
            TimeElapsedComplete?.Invoke();
        }

        public void Stop()
        {
            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
            }        
        }
        public void Start(params object[] Params)
        {

            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
                timersTimer.Start();

            }    
        }
    }
}
