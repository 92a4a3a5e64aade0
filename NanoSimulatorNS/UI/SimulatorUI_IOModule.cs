using System.Drawing;
using System.Windows.Forms;
using NanoProject;

namespace NanoSimulatorNS.UI
{
	/// <summary>
	/// Panel of one I/O expansion module: its analog inputs, clickable digital inputs and output
	/// lamps, numbered from the module's first index. An empty slot shows a disabled panel.
	/// </summary>
	internal class SimulatorUI_IOModule : SimulatorUI_ModuleBaseClass
	{
		internal static readonly int FIXED_HEIGHT = 210;
		internal static readonly int FIXED_WIDTH = 100;

		private IOExchangeData _IOExchange;
		private DigitalIOPoint[] _Outputs;

		public SimulatorUI_IOModule(IProject project, ModuleTypes moduleType, IOExchangeData ioExchange)
		{
			_IOExchange = ioExchange;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Height = FIXED_HEIGHT;
			this.Width = FIXED_WIDTH;

			NanoConfig.ModuleConfig config = project.Configuration.ModuleConfigList[moduleType];
			this.Enabled = config.HardwareID != 0;
			if (!this.Enabled)
			{
				_Outputs = new DigitalIOPoint[0];
				return;
			}

			// Analog inputs, one under the other from the top.
			Point loc = new Point(3, 2);
			int first = config.FirstIndex[DITypes.DIAIN];
			for (int i = 0; i < config.Count[DITypes.DIAIN]; i++)
			{
				AnalogIOPoint point = new AnalogIOPoint(DITypes.DIAIN, first + i, ioExchange,
					project.Configuration.AINLowerScaleFactor[first + i], project.Configuration.AINUpperScaleFactor[first + i]);
				point.Width = 54;
				point.Location = loc;
				this.Controls.Add(point);
				loc.Y += point.Height;
			}

			// Digital inputs in two columns, then the outputs in two columns below them.
			first = config.FirstIndex[DITypes.DIINPUT];
			AddPoints(DITypes.DIINPUT, first, config.Count[DITypes.DIINPUT], ioExchange, ref loc);
			first = config.FirstIndex[DITypes.DIOUTPUT];
			_Outputs = AddPoints(DITypes.DIOUTPUT, first, config.Count[DITypes.DIOUTPUT], ioExchange, ref loc);
		}

		private DigitalIOPoint[] AddPoints(DITypes type, int first, int count, IOExchangeData ioExchange, ref Point loc)
		{
			DigitalIOPoint[] points = new DigitalIOPoint[count];
			for (int i = 0; i < count; i++)
			{
				points[i] = new DigitalIOPoint(type, first + i, ioExchange);
				points[i].Location = new Point(3 + (i % 2) * (FIXED_WIDTH / 2), loc.Y);
				this.Controls.Add(points[i]);
				if ((i % 2) == 1 || i == count - 1)
					loc.Y += points[i].Height;
			}
			return points;
		}

		public override bool DataEntryActive
		{
			get { return false; }
		}

		public override void UpdateUI()
		{
			lock (_IOExchange)
			{
				for (int i = 0; i < _Outputs.Length; i++)
					_Outputs[i].UpdateOutput();
			}
		}
	}
}
