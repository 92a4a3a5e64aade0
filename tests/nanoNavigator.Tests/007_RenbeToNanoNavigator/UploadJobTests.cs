using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using nanoNavigator.Tests.CysaTor;
using nanoNavigator.Tests.NanoBaseCommTests;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Programs read from a controller or memory module into a project, through the main window
    /// against the device stand-in: the startup dialog's Connect, Controller › Memory Module.
    /// </summary>
    public class UploadJobTests : IDisposable
    {
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        readonly string _PrimaryPort, _MemoryPort;

        public UploadJobTests()
        {
            Directory.CreateDirectory(_Dir);
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            _PrimaryPort = App.PrefMgr[PrefType.User].Item("Primary");
            _MemoryPort = App.PrefMgr[PrefType.User].Item("Memory");
        }

        public void Dispose()
        {
            App.PrefMgr[PrefType.User].Prefix = "User.Communications";
            App.PrefMgr[PrefType.User].UpdateDataElement("Primary", _PrimaryPort);
            App.PrefMgr[PrefType.User].UpdateDataElement("Memory", _MemoryPort);
            Directory.Delete(_Dir, true);
        }

        /// <summary>
        /// Clicks, in each dialog that opens, the button its form type is mapped to (by name or
        /// text) and notes every message box's text, answering it OK or Yes; other dialogs are
        /// closed.
        /// </summary>
        sealed class Driver : IDisposable
        {
            readonly Timer _Timer = new Timer { Interval = 100 };
            readonly HashSet<Form> _Handled = new HashSet<Form>();
            public readonly List<string> Messages = new List<string>();
            public readonly Dictionary<string, string> Clicks = new Dictionary<string, string>();

            public Driver()
            {
                _Timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !_Handled.Contains(f)).ToArray())
                    {
                        string type = form.GetType().Name, button;
                        if (type == "FrmSplashScreen")
                            continue;
                        if (type == "MessageBoxForm")
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            Messages.Add(text == null ? form.Text : (string)text.GetValue(form));
                            form.BeginInvoke((Action)(() => Click(form, "OK", "Yes")));
                        }
                        else if (Clicks.TryGetValue(type, out button))
                        {
                            // A button that is not enabled yet is tried again on the next tick.
                            if (!All(form).Any(c => c is Button && c.Enabled && (c.Name == button || c.Text.Replace("&", "") == button)))
                                continue;
                            form.BeginInvoke((Action)(() => Click(form, button, button)));
                        }
                        else
                        {
                            Messages.Add(type);
                            form.BeginInvoke((Action)form.Close);
                        }
                        _Handled.Add(form);
                    }
                };
                _Timer.Start();
            }

            static IEnumerable<Control> All(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            static bool Click(Control parent, string a, string b)
            {
                foreach (Control c in parent.Controls)
                {
                    string text = c.Text.Replace("&", "");
                    if (c is Button && (c.Name == a || text == a || text == b))
                    {
                        ((Button)c).PerformClick();
                        return true;
                    }
                    if (Click(c, a, b))
                        return true;
                }
                return false;
            }

            public void Dispose()
            {
                _Timer.Dispose();
            }
        }

        /// <summary>
        /// A nanoLC7 project whose ladder chart's rung drives an output coil in the last column,
        /// with a text-only message; compiled, it is what a controller holds after a download.
        /// </summary>
        static IProject LadderProject(out byte[] image)
        {
            IProject project = CysaTorTests.NewProject("Uploaded");
            FlowChart ladder = project.AddFlowChart("Ladder", ChartTypes.LadderChart, true);
            Rung rung = ladder.Rungs[0];
            ladder.DeleteBlock(rung.FirstContact);
            ladder.DeleteBlock(rung.FirstCoil);
            DecisionBlock contact = new DecisionBlock(ladder) { Address = new BlockAddress(rung.FirstRow, 0) };
            ControlBlock coil = new ControlBlock(ladder) { Address = new BlockAddress(rung.FirstRow, App.Product.MaxColIndex) };
            BlockBase link = coil;
            foreach (BlockBase block in new BlockBase[] { contact, coil })
            {
                ladder.AddBlock(block, true);
                rung.AddBlock(block);
            }
            for (int col = coil.Col - 1; col > 0; col--)
            {
                NoOpBlock noOp = new NoOpBlock(ladder) { Address = new BlockAddress(rung.FirstRow, col) };
                ladder.AddBlock(noOp, true);
                rung.AddBlock(noOp);
                noOp.UpdateConnection(ConnectionTypes.Yes, link);
                noOp.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
                link = noOp;
            }
            contact.Expression.DecisionItems[0].Operand.DiType = DITypes.DIINPUT;
            contact.Expression.DecisionItems[0].Operand.LogicalIndex = 0;
            contact.Expression.DecisionItems[0].Operand.DiSubType = project.GetDataItem(DITypes.DIINPUT, 0).SubType;
            contact.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            coil.Expression.ControlItems[0].Operand.DiType = DITypes.DIOUTPUT;
            coil.Expression.ControlItems[0].Operand.LogicalIndex = 0;
            coil.Expression.ControlItems[0].Operand.DiSubType = project.GetDataItem(DITypes.DIOUTPUT, 0).SubType;
            coil.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            ladder.Blocks[0].UpdateConnection(ConnectionTypes.Out, contact);
            contact.UpdateConnection(ConnectionTypes.Yes, link);
            contact.UpdateConnection(ConnectionTypes.No, rung.RungEnd);
            coil.UpdateConnection(ConnectionTypes.Out, rung.RungEnd);
            rung.RungEnd.UpdateConnection(ConnectionTypes.Out, contact);
            rung.UpdateRungEndExpression();
            foreach (BlockBase block in ladder.Blocks)
                block.ExpressionToString();
            project.Messages[0].AddMessageField(0, "Tank full");

            CompileBuffer compiled;
            Assert.True(new CompilerService { ProjectService = new ProjectService() }.CompileProject(project, ProjectSchema.MaxBinarySchema, out compiled));
            image = compiled.ByteBuffer.Take(compiled.Count).ToArray();
            return project;
        }

        string Image()
        {
            byte[] image;
            LadderProject(out image);
            File.WriteAllBytes(Path.Combine(_Dir, "image.bin"), image);
            return Path.Combine(_Dir, "image.bin");
        }

        /// <summary>
        /// The uploaded project holds the ladder chart and the message text, and the ladder
        /// editor opens the chart with the coil in a column of its grid.
        /// </summary>
        static void AssertUploaded(FrmMain main)
        {
            Assert.Equal("Tank full", main.Project.Messages[0].MessageFields.Single().Text);
            FlowChart ladder = main.Project.FlowCharts.Single();
            Assert.Equal(ChartTypes.LadderChart, ladder.Type);
            typeof(FrmMain).GetMethod("OpenChart", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(main, new object[] { "Ladder" });
            FrmLadderDiagramEditor editor = main.MdiChildren.OfType<FrmLadderDiagramEditor>().Single();
            Assert.Equal(App.Product.MaxColIndex, ladder.Rungs[0].FirstCoil.Col);
            Assert.True(editor.LadderChartContainer.NumberOfCols > App.Product.MaxColIndex, "the ladder editor's grid has no column for the coil");
        }

        [Fact]
        public void ConnectUploadsTheControllersProgramIntoANewProject()
        {
            using (FrmMain main = NavigatorTests.NewMainWindow())
            using (NanoDevice device = new NanoDevice("--image " + Image()))
            using (Driver driver = new Driver())
            {
                App.PrefMgr[PrefType.User].Prefix = "User.Communications";
                App.PrefMgr[PrefType.User].UpdateDataElement("Primary", device.Port);
                // The wizard connects at once, finds a project and offers its upload on Next.
                driver.Clicks["DlgStartup"] = "btnConnect";
                driver.Clicks["DlgConnectionWizard"] = "btnNext";
                main.Show();
                Assert.Equal(new[] { "Upload complete.", "DlgFlowChartExplorer" }, driver.Messages);
                AssertUploaded(main);
                main.Close();
            }
        }
    }
}
