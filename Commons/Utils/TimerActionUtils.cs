/*
 * Calls an action on a timer: Start makes the first call after the due time, then one every
 * interval; Stop ends the calls.
 */
#region Assemblies
using System;
using System.Threading;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Utils
{
    public class TimerActionUtils
    {
        private readonly TimeSpan _dueTime;
        private readonly TimeSpan _interval;
        private readonly Action _callback;
        private readonly object _state;
        private Timer _timer;

        public TimerActionUtils(TimeSpan dueTime, TimeSpan interval, Action callback, object state)
        {
            _dueTime = dueTime;
            _interval = interval;
            _callback = callback;
            _state = state;
        }

        public void Start()
        {
            Stop();
            _timer = new Timer(_ => _callback(), _state, _dueTime, _interval);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
