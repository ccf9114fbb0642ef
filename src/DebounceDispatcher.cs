using System;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Runs an action once the calls have paused for the given time: each call restarts the wait.
    /// Uses the WinForms timer, so the action runs on the UI thread that made the call.
    /// </summary>
    public class DebounceDispatcher
    {
        private Timer _timer;

        public void Debounce(int interval, Action<object> action, object param = null)
        {
            _timer?.Stop();
            _timer?.Dispose();
            var timer = new Timer { Interval = interval };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                if (_timer == timer)
                {
                    _timer = null;
                }
                action(param);
            };
            _timer = timer;
            timer.Start();
        }
    }
}
