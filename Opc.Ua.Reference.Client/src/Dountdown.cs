/*
 * One-shot countdown built on System.Timers.Timer. The constructor sets the delay with the timer
 * off. Start stores the caller's arguments and starts the timer. When Elapsed fires, the timer is
 * stopped and TimeElapsedComplete receives those same arguments on the timer's thread-pool thread.
 */
using System;
using System.Timers;
using static Opc.Ua.Reference.Client.Event.ReceiveEvent;

namespace Opc.Ua.Reference.Client
{
    public class Dountdown
    {
        Timer timersTimer;
        object[] ActionEventArgs = null;
        public event DountdownEventArgs TimeElapsedComplete;

        public Dountdown(int Times)
        {
            timersTimer = new Timer();
            timersTimer.Enabled = false;
            // Times counts seconds, so Times = 5 gives an Interval of 5000 ms.
            timersTimer.Interval = Times * 1000;//毫秒
            timersTimer.Elapsed += timersTimer_Elapsed;
        }
        void timersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
            }

            if (TimeElapsedComplete != null)
            {
                TimeElapsedComplete(ActionEventArgs);
            }
        }
        public void Stop()
        {
            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
            }
        }
        public void Start(params Object[] Params)
        {
            // A later Start replaces the stored arguments, and the handler always sees the most
            // recent set.
            ActionEventArgs = Params;

            if (timersTimer != null)
            {
                timersTimer.Close();
                timersTimer.Stop();
                timersTimer.Start();

            }
        }
    }
}
