/*
 * Drives the Move and Math block dialogs and the Set Value dialog the way the keyboard and the
 * pointer do, then checks what ends up in the block's expression or in the dialog's result. Edit
 * places a block on a new project's flowchart, opens its dialog modelessly and runs the test's
 * edits while an Application.Idle hook answers subtype prompts and closes message boxes. Pick and
 * TypeAndTab reach the dialogs' private combos, boxes and handlers through UiTestHost's reflection
 * helpers. ClickWithThePointer sends real pointer events through XTest, so focus changes and
 * clicks go through the normal message loop.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.CustomControls;
using NanoProject.UI.LogicEditor;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Values typed into the Move and Math dialogs' boxes and left with Tab, as the keyboard
    /// moves the focus through the dialog's own Leave handlers, and a refused value left with
    /// the X server's pointer.
    /// </summary>
    public class OperandEntryTests
    {
        /// <summary>
        /// Logical ID built from register index 1; the Math test hands it to the entries as a found
        /// item, for both an operand and the result.
        /// </summary>
        private static readonly string R001 = DataItem.MakeLogicalID(DITypes.DIREGISTER, 1);

        /// <summary>
        /// Places the block on a new project's flowchart, edits it in its dialog as the editor
        /// shows it, presses OK and hands the block on. A subtype prompt is answered with its
        /// first subtype, and a message box is closed.
        /// </summary>
        private static BlockBase Edit<T>(BlockTypes type, Action<T> edit) where T : Form, IBlockEditDialog, new()
        {
            // Runs on each idle pass of the message loop while edit and OK run, including the
            // loops of prompts opened modally. A subtype prompt gets its first subtype committed
            // through its own change handler, and a message box, matched by its type name, is
            // closed.
            EventHandler idle = (s, e) =>
            {
                // The visible forms are copied to a list first, because closing one changes
                // Application.OpenForms while the loop runs.
                foreach (Form shown in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    if (shown is DlgSelectSubType)
                    {
                        UiTestHost.Field<ComboBox>(shown, "cboRegisterSubMode").SelectedIndex = 0;
                        UiTestHost.Raise(shown, "cboRegisterSubMode_SelectedIndexChanged", EventArgs.Empty);
                    }
                    else if (shown.GetType().Name == "MessageBoxForm")
                        shown.Close();
            };
            using (UiTestHost host = new UiTestHost())
            {
                IProject project = UiTestHost.NewProject();
                FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
                FrmFlowChartEditor editor = EditorTests.OpenEditor<FrmFlowChartEditor>(host, project, chart);
                editor.BlockToolBar_Click(type);
                // The click at row 1, column 0 drops the chosen block, and the next line reads it
                // back from that same address.
                EditorTests.Click(editor, editor.FlowChartContainer, 1, 0, DrawingMetrics.CellCenter);
                BlockBase block = chart.BlockReferenceForAddress(new BlockAddress(1, 0));
                T dialog = new T();
                // Setup comes before Show, so the dialog opens holding the block's values;
                // DoEvents then lets the load and layout messages run before any field is touched.
                dialog.Setup(host, project, editor, block, EditDialogTab.Expression);
                dialog.Show(host.DialogOwner);
                Application.DoEvents();
                // The hook is attached only once the dialog is up and is detached in finally, so a
                // failure in edit or OK doesn't leave it on Application.Idle for later tests.
                Application.Idle += idle;
                try
                {
                    edit(dialog);
                    // PerformClick runs the dialog's own OK path, which writes the edited
                    // expression into the block.
                    UiTestHost.Field<Button>(dialog, "btnOK").PerformClick();
                }
                finally
                {
                    // The dialog, the hook and the editor are torn down even when edit or OK
                    // throws; the block object is still returned for the caller's asserts.
                    dialog.Close();
                    Application.Idle -= idle;
                    editor.Save();
                    editor.Close();
                }
                return block;
            }
        }

        /// <summary>
        /// Picks an item of a combo and commits it, as a click in its list does.
        /// </summary>
        private static void Pick(Form dialog, string combo, object value)
        {
            ComboBox box = UiTestHost.Field<ComboBox>(dialog, combo);
            // The combo's items are DataRowViews, and the one whose FormattedValue has the wanted
            // enum's integer value is selected; Convert.ToInt32 on both sides lets an enum such as
            // DITypes.DICONSTANT match the row. If nothing matches, FindIndex gives -1 and the
            // combo is left with no selection.
            box.SelectedIndex = box.Items.Cast<DataRowView>().ToList().FindIndex(r => Convert.ToInt32(r["FormattedValue"]) == Convert.ToInt32(value));
            // Setting SelectedIndex in code doesn't raise SelectionChangeCommitted, so the
            // dialog's commit handler is run directly.
            UiTestHost.Raise(dialog, combo + "_SelectionChangeCommitted", EventArgs.Empty);
        }

        /// <summary>
        /// Types into the box of an entry control and presses Tab: the key reaches the form
        /// through the box, and the form moves the focus on.
        /// </summary>
        private static void TypeAndTab(Form dialog, string entry, string box, string text)
        {
            TextBox typed = UiTestHost.Field<TextBox>(UiTestHost.Field<Control>(dialog, entry), box);
            typed.Focus();
            typed.Text = text;
            // ProcessDialogKey passes Tab up from the box to the form, and the form selects the
            // next control; the box's Leave handler runs as the focus moves.
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(typed, new object[] { Keys.Tab });
            // DoEvents lets the focus messages and Leave handlers finish before the caller's next
            // step.
            Application.DoEvents();
        }

        /// <summary>
        /// Native X11 and XTest calls that move and click the real pointer; they need an X server
        /// that XOpenDisplay can reach.
        /// </summary>
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, UIntPtr delay);

        /// <summary>
        /// Clicks the middle of a control with the X server's pointer, as a user does, and lets
        /// the program take the press and release until done (two seconds at most).
        /// </summary>
        private static void ClickWithThePointer(Control control, Func<bool> done)
        {
            // Screen point at the control's centre: a 75x23 button whose client area starts at
            // screen (100, 200) gives (137, 211), since the halves are integer divisions.
            Point middle = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
            // A null name opens the display given by the DISPLAY environment variable.
            IntPtr display = XOpenDisplay(null);
            // Screen -1 means the current screen, and a zero delay sends the event at once.
            XTestFakeMotionEvent(display, -1, middle.X, middle.Y, UIntPtr.Zero);
            // Button 1 pressed and then released makes one left click.
            XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero);
            XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero);
            // Closing the display flushes the queued fake events to the server.
            XCloseDisplay(display);
            // Polls at most 100 times with 20 ms sleeps, about two seconds, pumping messages so
            // the program takes the click. It stops as soon as done is true and doesn't fail by
            // itself; the caller's asserts decide.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
        }

        [Fact]
        public void SetValueClosesOnCancelClickedAfterARefusedValue()
        {
            int refusals = 0;
            // A WinForms timer ticks on the UI thread, also inside a message box's own loop, so it
            // can close each refusal box and count it.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    refusals++;
                    box.Close();
                }
            };
            using (answer)
            using (UiTestHost host = new UiTestHost())
            using (DlgEnterDebugValue dialog = new DlgEnterDebugValue())
            {
                // A register of Integer subtype with no timer field, so the text "abc" typed below
                // isn't a number it can take.
                dialog.Setup(host.DialogOwner, UiTestHost.NewProject(), DITypes.DIREGISTER, DISubTypes.Integer, TCFields.None, "Set value", true);
                dialog.Show();
                TextBox typed = UiTestHost.Field<TextBox>(UiTestHost.Field<ConstantEntryPanel>(dialog, "pnlConstantEntry"), "txtValue");
                typed.Focus();
                typed.Text = "abc";
                Application.DoEvents();
                // The timer starts only after typing, so any box it counts comes from the OK
                // click.
                answer.Start();
                // The first wait ends once one refusal has been counted, the second once the
                // dialog is hidden.
                ClickWithThePointer(UiTestHost.Field<Button>(dialog, "btnOK"), () => refusals == 1);
                ClickWithThePointer(UiTestHost.Field<Button>(dialog, "btnCancel"), () => !dialog.Visible);

                Assert.Equal(1, refusals);
                Assert.False(dialog.Visible);
                Assert.Equal(DialogResult.Cancel, dialog.Result);
            }
        }

        [Fact]
        public void MoveTakesTheConstantAndRegisterTabbedPast()
        {
            MoveExpression move = ((MoveBlock)Edit<DlgEditMove>(BlockTypes.Move, dialog =>
            {
                Pick(dialog, "cboFirstOperandType", DITypes.DICONSTANT);
                TypeAndTab(dialog, "pnlFirstOperandConstant", "txtValue", "42");
                Pick(dialog, "cboResultType", DITypes.DIREGISTER);
                // The result entry's box takes the register's number, and Tab commits it; the
                // assert expects register index 2's logical ID.
                TypeAndTab(dialog, "diResultEntry", "txtDataItem", "2");
            })).Expression;

            Assert.Equal("42", move.OperandFrom.FormattedValue);
            Assert.Equal(DataItem.MakeLogicalID(DITypes.DIREGISTER, 2), move.OperandTo.LogicalID);
        }

        [Fact]
        public void MathTakesTheConstantTabbedPastBeforeTheResultType()
        {
            MathExpression math = ((MathBlock)Edit<DlgEditMath>(BlockTypes.Math, dialog =>
            {
                Pick(dialog, "cboFirstOperandType", DITypes.DIREGISTER);
                // FoundDI_Callback is the entry's own path for a picked item, used here instead of
                // opening the list; any subtype prompt it raises is answered by Edit's idle hook.
                UiTestHost.Field<DIEntryControl>(dialog, "diFirstOperandEntry").FoundDI_Callback(R001);
                Pick(dialog, "cboOperator", MathOperator.OpTypes.Plus);
                Pick(dialog, "cboSecondOperandType", DITypes.DICONSTANT);
                // The constant is tabbed past before the result type is picked, and the assert
                // checks that it is still held after that pick.
                TypeAndTab(dialog, "pnlSecondOperandConstant", "txtValue", "1");
                Pick(dialog, "cboResultType", DITypes.DIREGISTER);
                UiTestHost.Field<DIEntryControl>(dialog, "diResultEntry").FoundDI_Callback(R001);
            })).Expression;

            Assert.Equal("1", math.SecondOperand.FormattedValue);
            Assert.Equal(R001, math.ResultDataItem.LogicalID);
        }
    }
}
