using System;
using System.Threading;

namespace NanoSimulatorNS
{
	/// <summary>
	/// The simulator's scan timer: raises Tick every Period milliseconds (Periodic) or once
	/// (OneShot) on a thread pool thread.
	/// </summary>
	internal class MMTimer : IDisposable
	{
		private Timer _Timer;
		private MMTimerMode _Mode = MMTimerMode.Periodic;
		private int _Period = 50;

		public event EventHandler Tick;

		public MMTimerMode Mode
		{
			get { return _Mode; }
			set { _Mode = value; }
		}

		/// <summary>
		/// Time between ticks in milliseconds.
		/// </summary>
		public int Period
		{
			get { return _Period; }
			set { _Period = value; }
		}

		public void Start()
		{
			lock (this)
			{
				if (_Timer == null)
					_Timer = new Timer(OnTimer);
				_Timer.Change(_Period, _Mode == MMTimerMode.Periodic ? _Period : Timeout.Infinite);
			}
		}

		public void Stop()
		{
			lock (this)
			{
				if (_Timer != null)
					_Timer.Change(Timeout.Infinite, Timeout.Infinite);
			}
		}

		private void OnTimer(object state)
		{
			EventHandler tick = Tick;
			if (tick != null)
				tick(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			lock (this)
			{
				if (_Timer != null)
				{
					_Timer.Dispose();
					_Timer = null;
				}
			}
		}
	}
}
