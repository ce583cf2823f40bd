/*
 * Moves a progress bar up one step per timer tick until it reaches its maximum. The tick interval
 * is chosen so the remaining steps span a requested duration, and setting Progress or
 * ProgressPercent stops any running animation.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace UIKit
{
    public class ProgressBarAnimator
    {
        private ProgressBar _progressBar;
        private Timer _timer;

        public ProgressBarAnimator(ProgressBar barToAnimate)
        {
            _progressBar = barToAnimate;

            _timer = new Timer { Enabled = false };

            _timer.Tick += (sender, args) =>
                {
                    if (_progressBar.Value < _progressBar.Maximum)
                    {
                        _progressBar.Value += 1;
                    }
                    else
                    {
                        _timer.Stop();
                    }
                };
        }

        public void InitiateTimedAnimation(int duration, bool startFromZero = false)
        {
            _timer.Stop();
            if (startFromZero)
                _progressBar.Value = 0;


            int valueRemaining = _progressBar.Maximum - _progressBar.Value;
            valueRemaining = valueRemaining < 1 ? 1 : valueRemaining;

            // Example: a duration of 2000 ms with Value 20 of Maximum 100 gives 80 steps at 25 ms
            // each; integer division can reach zero, so the interval is kept at 1 or more.
            _timer.Interval = Math.Max(1, duration / valueRemaining);

            _timer.Start();
        }

        public int Progress
        {
            get { return _progressBar.Value; }
            set { _timer.Stop(); _progressBar.Value = value; }
        }
        public float ProgressPercent
        {
            get { return (float)_progressBar.Value / _progressBar.Maximum; }
            set { _timer.Stop(); _progressBar.Value = (int)(_progressBar.Maximum * value); }
        }
    }
}
