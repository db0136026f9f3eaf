/*
 * Timer contract: set interval, handler and auto-reset with an Init method, then start or stop it
 * and read whether it is enabled.
 */
using System;

namespace BraroVan.Abstractions
{
    public interface IAdvancedTimer
    {
        bool IsTimerEnabled { get; }
        int Interval { get; set; }
        void InitTimer(int interval, EventHandler e, bool autoReset);
        void InitTimerWin(int interval, EventHandler<object> e, bool autoReset);
        void StartTimer();
        void StopTimer();
    }
}
