using System.Drawing;
using System.Windows.Forms;
using NanoBaseComm.UI;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Set Date/Time's calendar and Set Value's range label show whole under Mono.
    /// </summary>
    public class WholeLayoutTests
    {
        [Fact]
        public void TheCalendarDaysAndTheSetValueRangeShowWhole()
        {
            // Mono's calendar cells are Font.Height high and draw no text line taller than that.
            using (DlgSetNanoDateTime dateTime = new DlgSetNanoDateTime())
            using (Graphics g = dateTime.CreateGraphics())
            {
                MonthCalendar calendar = UiTestHost.Field<MonthCalendar>(dateTime, "datePicker");
                Assert.True(g.MeasureString("30", calendar.Font).Height <= calendar.Font.Height);
            }
            using (UiTestHost host = new UiTestHost())
            using (DlgEnterDebugValue setValue = new DlgEnterDebugValue())
            {
                setValue.Setup(host.DialogOwner, UiTestHost.NewProject(), DITypes.DIREGISTER, DISubTypes.Integer, TCFields.None, "Set value", true);
                ConstantEntryPanel panel = UiTestHost.Field<ConstantEntryPanel>(setValue, "pnlConstantEntry");
                Assert.True(UiTestHost.Field<Label>(panel, "lblValue").Right <= panel.ClientSize.Width);
            }
        }
    }
}
