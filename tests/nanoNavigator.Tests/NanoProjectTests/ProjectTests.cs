/*
 * Exercises the project model built through ProjectService. NewProject, which every test starts
 * from, makes a project on base ID 3 and applies that unit's I/O counts from its catalogue row.
 * The first test builds a flowchart, a ladder chart and a message, saves them to a temporary XML
 * file, loads the file into a new project, and checks that the blocks, connections, connectors,
 * note, rungs and message fields came back. The remaining tests check edits to DataItemDT rows
 * with column events enabled, message text cells, analog input settings when the input count
 * shrinks, the comparison and math rules, and round trips of an operand token and a rung end.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.Rules;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectTests
{
    /// <summary>
    /// The project model: a new project from the module catalogue, its charts, data items and
    /// messages saved to a file and read back; data item edit checks; compare and math rules.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>
        /// A new project on the first base unit of the catalogue, with its digital I/O added as the
        /// configurator adds it.
        /// </summary>
        private static IProject NewProject()
        {
            // Set by the program's start-up from its settings.
            global::Utilities.App.Config_GSMSettings = string.Empty;
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            // The project's ErrorList is joined into the failure message, so a failed New shows
            // why.
            Assert.True(project.New(), string.Join("; ", project.ErrorList.Cast<string>()));
            project.Configuration.BaseID = 3;
            project.LoadBaseUnitConfiguration(true);
            // The base unit's I/O counts come from its catalogue row, as on a start-up with hardware.
            DataRow row = project.ConfigurationDS.Tables["NanoModule"].Select("TypeID=0 AND HardwareID=3").Single();
            // A copy of the current base module config is edited and then applied through
            // ChangeModuleConfig, rather than being changed in place.
            NanoConfig.ModuleConfig baseModule = new NanoConfig.ModuleConfig(project.Configuration.ModuleConfigList[ModuleTypes.NanoBase]);
            baseModule.HardwareID = 3;
            baseModule.Count[DITypes.DIINPUT] = Convert.ToInt32(row["DINCount"]);
            baseModule.Count[DITypes.DIOUTPUT] = Convert.ToInt32(row["DOUTCount"]);
            baseModule.Count[DITypes.DIAIN] = Convert.ToInt32(row["AINCount"]);
            baseModule.Count[DITypes.DIAOUT] = Convert.ToInt32(row["AOUTCount"]);
            baseModule.Count[DITypes.DIHSC] = Convert.ToInt32(row["HSCCount"]);
            baseModule.Count[DITypes.DISYSFLAG] = Convert.ToInt32(row["SystemFlagCount"]);
            baseModule.Count[DITypes.DISYSREGISTER] = Convert.ToInt32(row["SystemRegCount"]);
            project.ChangeModuleConfig(baseModule, true);
            return project;
        }

        /// <summary>
        /// Sets only the type, subtype and logical index, and returns the operand so it can be used
        /// inline.
        /// </summary>
        private static ExpressionOperand SetOperand(ExpressionOperand operand, DITypes type, DISubTypes subType, int index)
        {
            operand.DiType = type;
            operand.DiSubType = subType;
            operand.LogicalIndex = index;
            return operand;
        }

        [Fact]
        public void ANewProjectWithChartsDataItemsAndAMessageIsSavedAndReadBack()
        {
            IProject project = NewProject();
            // 8 inputs and 4 outputs follow from the catalogue row for base unit 3.
            Assert.Equal(8, project.GetDataItemView(DITypes.DIINPUT).Count);
            Assert.Equal(4, project.GetDataItemView(DITypes.DIOUTPUT).Count);

            // A flowchart: Enable -> Decision (input 0 on) -> Control (turn output 1 on), with a
            // connector drawn for the decision's Yes branch and a note.
            FlowChart flowchart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            EnableBlock enable = (EnableBlock)flowchart.Blocks[0];
            DecisionBlock decision = new DecisionBlock(flowchart);
            decision.Address = new BlockAddress(1, 0);
            SetOperand(decision.Expression.DecisionItems[0].Operand, DITypes.DIINPUT, DISubTypes.None, 0);
            decision.Expression.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            // Fills ExpressionStr, which is compared with the reloaded block's string later.
            decision.ExpressionToString();
            flowchart.AddBlock(decision, true);
            ControlBlock control = new ControlBlock(flowchart);
            control.Address = new BlockAddress(3, 0);
            SetOperand(control.Expression.ControlItems[0].Operand, DITypes.DIOUTPUT, DISubTypes.MSec, 1);
            control.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            control.ExpressionToString();
            flowchart.AddBlock(control, true);
            // Both connections run from the bottom centre of one block to the top of the next; the
            // Yes anchor is checked again after reload.
            enable.UpdateConnection(ConnectionTypes.Out, decision, Anchors.BottomCenter, Anchors.BlockTop);
            decision.UpdateConnection(ConnectionTypes.Yes, control, Anchors.BottomCenter, Anchors.BlockTop);
            // Connector 0 has three points ending at (3,0); after reload its count and last
            // address are checked.
            flowchart.Connectors.Add(0, new[] {
                new ConnectorPoint(new BlockAddress(1, 0), Anchors.BottomCenter, LineTypes.Normal),
                new ConnectorPoint(new BlockAddress(2, 0), Anchors.Center, LineTypes.Normal),
                new ConnectorPoint(new BlockAddress(3, 0), Anchors.BlockTop, LineTypes.Normal) }.ToList());
            flowchart.Connectors.Add(1, new[] {
                new ConnectorPoint(new BlockAddress(0, 0), Anchors.BottomCenter, LineTypes.Normal),
                new ConnectorPoint(new BlockAddress(1, 0), Anchors.BlockTop, LineTypes.Normal) }.ToList());
            // The note's text, alignment and layout rectangle are compared after reload.
            Note note = new Note(true, -1, 0, "Starts the pump", NoteAlignments.Center, new Font(FontFamily.GenericSansSerif, 10f), new BlockAddress(0, 2), new RectangleF(5f, 6f, 120f, 40f));
            flowchart.AddNote(note);

            // A ladder chart: Enable and two rungs, each a row of contacts that leads to a coil in the last column.
            FlowChart ladder = project.AddFlowChart("Rungs", ChartTypes.LadderChart, true);
            // The second rung starts at row 3, and the first rung's end is linked to its first
            // contact, chaining the rungs.
            Rung second = ladder.CreateNewRung(3);
            ladder.FirstRung.RungEnd.UpdateConnection(ConnectionTypes.Out, second.FirstContact);
            Assert.Equal(2, ladder.Rungs.Count);
            // GetRung(3) finds the rung starting at row 3, and GetPriorRung(3) finds the rung
            // before it.
            Assert.Same(second, ladder.GetRung(3));
            Assert.Same(ladder.FirstRung, ladder.GetPriorRung(3));

            // A message with text, a data display field, line clears, size and destinations.
            Message message = project.Messages[2];
            message.AddMessageField(0, "Level");
            // A data display field at position 20, which is read back as "20:&ddR-005;".
            message.AddMessageField(20, "&ddR-005;");
            message.SetLineClearFlag(1, true);
            message.ScaleFactor = 2;
            message.Destination = MsgDestination.LCDisplay | MsgDestination.SerialModule;
            message.ChangesMade = true;

            string path = Path.Combine(Path.GetTempPath(), "nanoProject" + Guid.NewGuid().ToString("N") + ".xml");
            project.SaveAs(path);
            Assert.False(project.HasErrors, string.Join("; ", project.ErrorList.Cast<string>()));
            // After SaveAs the project reports no pending changes.
            Assert.Equal(ChangeTypes.None, project.ChangesMade);

            IProject reloaded = new ProjectService().CreateProject(CreationMode.Existing);
            reloaded.Load(path);
            Assert.False(reloaded.HasErrors, string.Join("; ", reloaded.ErrorList.Cast<string>()));
            // The file is deleted once it is loaded, so only the reloaded object is checked from
            // here on.
            File.Delete(path);

            Assert.Equal(new[] { "Main", "Rungs" }, reloaded.FlowCharts.Select(f => f.Name).ToArray());
            Assert.Equal(8, reloaded.GetDataItemView(DITypes.DIINPUT).Count);
            FlowChart main = reloaded.FlowCharts[0];
            Assert.Equal(new[] { BlockTypes.Enable, BlockTypes.Decision, BlockTypes.Control }, main.Blocks.Select(b => b.Type).ToArray());
            BlockBase readDecision = main.BlockReferenceForAddress(new BlockAddress(1, 0));
            BlockBase readControl = main.BlockReferenceForAddress(new BlockAddress(3, 0));
            Assert.Equal(decision.ExpressionStr, readDecision.ExpressionStr);
            Assert.Equal(control.ExpressionStr, readControl.ExpressionStr);
            // Blocks[0] is the Enable block, whose Out leads to the decision.
            Assert.Same(readDecision, main.Blocks[0].FindConnection(ConnectionTypes.Out).DestBlock);
            Connection yes = readDecision.FindConnection(ConnectionTypes.Yes);
            Assert.Same(readControl, yes.DestBlock);
            Assert.Equal(Anchors.BlockTop, yes.DestAnchor);
            // The No branch was never connected, so its DestBlock is null.
            Assert.Null(readDecision.FindConnection(ConnectionTypes.No).DestBlock);
            Assert.Equal(3, main.Connectors[0].Count);
            Assert.Equal(new BlockAddress(3, 0), main.Connectors[0][2].Address);
            Note readNote = main.Notes.Values.Single();
            Assert.Equal("Starts the pump", readNote.Text);
            Assert.Equal(NoteAlignments.Center, readNote.NoteAlignment);
            Assert.Equal(new RectangleF(5f, 6f, 120f, 40f), readNote.LayoutRect);
            global::Utilities.ErrorList errors = new global::Utilities.ErrorList();
            main.Validate(errors);
            Assert.Empty(errors);
            // The loaded chart validates with no errors and counts as unchanged.
            Assert.False(main.ChangesMade);
            // The cross-reference is built from the stored blocks.
            Assert.NotEmpty(reloaded.XRef.Select("Flowchart_ID=" + main.DAL_ID));

            FlowChart rungs = reloaded.FlowCharts[1];
            Assert.Equal(ChartTypes.LadderChart, rungs.Type);
            // The rungs start at rows 1 and 3, matching the first rung and the one created at row
            // 3.
            Assert.Equal(new[] { 1, 3 }, rungs.Rungs.Select(r => r.FirstRow).ToArray());
            Assert.Same(rungs.Rungs[1].FirstContact, rungs.Rungs[0].RungEnd.FindConnection(ConnectionTypes.Out).DestBlock);
            Rung readSecond = rungs.Rungs[1];
            Assert.Equal(new BlockAddress(3, global::Utilities.App.Product.MaxColIndex), readSecond.FirstCoil.Address);
            // The contacts chain through Yes from column 1 to MaxColIndex - 1 and into the coil;
            // the first contact's No and the coil's Out both lead to the rung end.
            Assert.Same(readSecond.FindBlock(new BlockAddress(3, 1)), readSecond.FirstContact.FindConnection(ConnectionTypes.Yes).DestBlock);
            Assert.Same(readSecond.FirstCoil, readSecond.FindBlock(new BlockAddress(3, global::Utilities.App.Product.MaxColIndex - 1)).FindConnection(ConnectionTypes.Yes).DestBlock);
            Assert.Same(readSecond.RungEnd, readSecond.FirstContact.FindConnection(ConnectionTypes.No).DestBlock);
            Assert.Same(readSecond.RungEnd, readSecond.FirstCoil.FindConnection(ConnectionTypes.Out).DestBlock);

            Message readMessage = reloaded.Messages[2];
            // Each field reads back as a two-digit position, a colon and its text, so position 0
            // gives "00:Level".
            Assert.Equal(new[] { "00:Level", "20:&ddR-005;" }, readMessage.MessageFields.Select(f => f.ToString()).ToArray());
            Assert.True(readMessage.GetLineClearFlag(1));
            Assert.False(readMessage.GetLineClearFlag(0));
            Assert.Equal(2f, readMessage.ScaleFactor);
            Assert.Equal(MsgDestination.LCDisplay | MsgDestination.SerialModule, readMessage.Destination);
            // Message 3 was never edited and stays blank.
            Assert.True(reloaded.Messages[3].IsBlank());
        }

        [Fact]
        public void DataItemEditsWithABadTagNameOrInitialValueAreRefused()
        {
            IProject project = NewProject();
            // With column events enabled, edits to DataItemDT rows are checked and can be refused.
            project.DataItemColumnEventsEnable = true;
            DataRow register = project.DataItemDT.Select("Logical_ID='R-000'").Single();
            string tagName = Convert.ToString(register["Tag_Name"]);

            register["Tag_Name"] = "  ";
            // A blank name is refused: the old name stays and a column error is set.
            Assert.Equal(tagName, register["Tag_Name"]);
            Assert.NotEmpty(register.GetColumnError("Tag_Name"));

            // A tag name already used gets a number added.
            DataRow other = project.DataItemDT.Select("Logical_ID='R-001'").Single();
            other["Tag_Name"] = tagName;
            // The duplicate name gets 2 appended, so a name X becomes X2.
            Assert.Equal(tagName + "2", other["Tag_Name"]);

            // An unconfigured register takes no initial value; an integer one only a number.
            register["Initial_Value"] = "12";
            // The register still has no configured subtype here, so any initial value is refused.
            Assert.NotEmpty(register.GetColumnError("Initial_Value"));
            register["SubType_ID"] = (long)DISubTypes.Integer;
            register["Initial_Value"] = "abc";
            Assert.NotEmpty(register.GetColumnError("Initial_Value"));
            register["Initial_Value"] = "42";
            // Once the subtype is Integer, "abc" is refused and "42" is accepted, which clears the
            // column error.
            Assert.Empty(register.GetColumnError("Initial_Value"));
            Assert.Equal("42", register["Initial_Value"]);
        }

        [Fact]
        public void ATimerShownInAMessageKeepsItsSubtypeAndPreset()
        {
            IProject project = NewProject();
            project.DataItemColumnEventsEnable = true;
            // The timer or counter row with the lowest Logical_ID.
            DataRow timer = project.DataItemDT.Select("DataType_ID=" + (long)DITypes.DITMRCNTR, "Logical_ID").First();
            timer["SubType_ID"] = (long)DISubTypes.MSec;
            timer["Initial_Value"] = "500";
            object preset = timer["Initial_Value"];
            Message message = project.Messages[2];
            message.AddMessageField(20, "&dd" + timer["Logical_ID"] + ";");
            // UpdateXRef records the message's reference to the timer, which the subtype check
            // below relies on.
            message.UpdateXRef();

            timer["SubType_ID"] = (long)DISubTypes.HrsMinSec;
            // Changing the subtype of a timer shown in a message is refused; both the subtype and
            // the preset keep their values.
            Assert.NotEmpty(timer.GetColumnError("SubType_ID"));
            Assert.Equal((long)DISubTypes.MSec, Convert.ToInt64(timer["SubType_ID"]));
            Assert.Equal(preset, timer["Initial_Value"]);
        }

        [Fact]
        public void ALoneAmpersandInMessageTextTakesOneCell()
        {
            IProject project = NewProject();
            project.Messages[2].AddMessageField(0, "A&B");
            string[] cells = project.GetMessageText(2);
            // A & that starts no field token takes a cell of its own, so "A&B" gives A, &, B.
            Assert.Equal(new[] { "A", "&", "B" }, cells.Take(3).ToArray());
        }

        [Fact]
        public void ReducingAnalogInputsKeepsTheSettingsOfTheInputsLeft()
        {
            IProject project = NewProject();
            project.Configuration.AIN[0] = NanoConfig.AINModes.Voltage_0_10;
            project.Configuration.AINUpperScaleFactor[0] = 1000;
            project.Configuration.AIN[1] = NanoConfig.AINModes.Current_4_20;
            project.Configuration.AINUpperScaleFactor[1] = 2000;
            NanoConfig.ModuleConfig baseModule = new NanoConfig.ModuleConfig(project.Configuration.ModuleConfigList[ModuleTypes.NanoBase]);
            baseModule.Count[DITypes.DIAIN] = 1;
            // The analog input count is cut to 1; input 0's mode and upper scale factor are
            // expected to survive the change.
            project.ChangeModuleConfig(baseModule, false);
            Assert.Equal(NanoConfig.AINModes.Voltage_0_10, project.Configuration.AIN[0]);
            Assert.Equal(1000, project.Configuration.AINUpperScaleFactor[0]);
        }

        [Fact]
        public void CompareAndMathRulesAcceptMatchingOperandsOnly()
        {
            IProject project = NewProject();
            FlowChart chart = project.AddFlowChart("Rules", ChartTypes.Flowchart, false);
            using (ComparisonRules compareRules = new ComparisonRules())
            using (MathRules mathRules = new MathRules())
            {
                CompareExpression compare = new CompareBlock(chart).Expression;
                SetOperand(compare.FirstOperand, DITypes.DIREGISTER, DISubTypes.Integer, 0);
                // Before an operator is chosen no second operand type is offered.
                Assert.Equal(0, compareRules.GetOp2Types(compare, project).Rows.Count);
                compare.Operator.Type = CompareOperator.OpTypes.GreaterOrEqual;
                SetOperand(compare.SecondOperand, DITypes.DICONSTANT, DISubTypes.Integer, 0);
                Assert.True(compareRules.IsExpressionValid(compare));
                // An integer register compared with an integer constant by >= is valid, and the
                // level reported is SecondOperand.
                Assert.Equal(ComparisonRules.ValidityLevel.SecondOperand, compareRules.GetExpressionValidityLevel(compare));

                SetOperand(compare.SecondOperand, DITypes.DICURRENTDATE, DISubTypes.Date, 0);
                Assert.False(compareRules.IsExpressionValid(compare));
                // With a date as the second operand the expression is invalid, and the level drops
                // to Operator.
                Assert.Equal(ComparisonRules.ValidityLevel.Operator, compareRules.GetExpressionValidityLevel(compare));
                // The current date is never compared with itself.
                SetOperand(compare.FirstOperand, DITypes.DICURRENTDATE, DISubTypes.Date, 0);
                Assert.False(compareRules.IsExpressionValid(compare));

                MathExpression math = new MathBlock(chart).Expression;
                SetOperand(math.ResultDataItem, DITypes.DIREGISTER, DISubTypes.Integer, 1);
                SetOperand(math.FirstOperand, DITypes.DIREGISTER, DISubTypes.Integer, 0);
                // As with the comparison, no second operand type is offered before an operator is
                // set.
                Assert.Equal(0, mathRules.GetOp2Types(math, project).Rows.Count);
                math.Operator.Type = MathOperator.OpTypes.Plus;
                SetOperand(math.SecondOperand, DITypes.DICONSTANT, DISubTypes.Integer, 0);
                Assert.True(mathRules.IsExpressionValid(math));
                // A Move from a constant is checked as that constant plus a constant 0 (DlgEditMove).
                SetOperand(math.FirstOperand, DITypes.DICONSTANT, DISubTypes.Integer, 0);
                Assert.True(mathRules.IsExpressionValid(math));

                // A date register can't hold the sum of two integers, and a constant is no result.
                SetOperand(math.ResultDataItem, DITypes.DIREGISTER, DISubTypes.Date, 1);
                Assert.False(mathRules.IsExpressionValid(math));
                SetOperand(math.ResultDataItem, DITypes.DICONSTANT, DISubTypes.Integer, 0);
                Assert.False(mathRules.IsExpressionValid(math));
            }
        }

        [Fact]
        public void AnErrorLeftByAnEarlierCheckDoesNotMakeAValidDecisionFail()
        {
            IProject project = NewProject();
            FlowChart chart = project.AddFlowChart("Decision", ChartTypes.Flowchart, false);
            DecisionExpression decision = new DecisionBlock(chart).Expression;
            SetOperand(decision.DecisionItems[0].Operand, DITypes.DIINPUT, DISubTypes.None, 0);
            decision.DecisionItems[0].Condition = DecisionItem.TestCondition.ON;
            decision.Errors.Add("earlier");
            // IsValid succeeds even though Errors already holds an entry from earlier.
            Assert.True(decision.IsValid());
        }

        [Fact]
        public void ADeletedHighSpeedCounterReferenceKeepsItsIndexAndFieldThroughItsToken()
        {
            IProject project = NewProject();
            var operand = new ExpressionOperand(project, new global::Utilities.ErrorList());
            operand.DiType = DITypes.DIHSC;
            // An index past DeletedOffset marks a deleted reference; GetToken and ParseToken carry
            // it through unchanged, together with the Preset field.
            operand.LogicalIndex = ExpressionOperand.DeletedOffset + 1;
            operand.TCField = TCFields.Preset;
            var read = new ExpressionOperand(project, new global::Utilities.ErrorList());
            read.ParseToken(operand.GetToken());
            Assert.Equal(DITypes.DIHSC, read.DiType);
            Assert.Equal(ExpressionOperand.DeletedOffset + 1, read.LogicalIndex);
            Assert.Equal(TCFields.Preset, read.TCField);
        }

        [Fact]
        public void ARungEndKeepsItsSpanWhenLengthenedOrCopied()
        {
            IProject project = NewProject();
            FlowChart chart = project.AddFlowChart("Ladder", ChartTypes.LadderChart, false);
            // Rows 5 to 7, lengthened to 5 to 8.
            RungEndBlock end = new RungEndBlock(chart, 5, 3);
            // Setting LastRow to 8 keeps FirstRow at 5 and grows the height from 3 to 4 (8 - 5 +
            // 1).
            end.LastRow = 8;
            Assert.Equal(5, end.FirstRow);
            // The deep copy keeps the lengthened height of 4 and the first row of 5.
            RungEndBlock copy = (RungEndBlock)end.DeepCopy();
            Assert.Equal(4, copy.Height);
            Assert.Equal(5, copy.FirstRow);
        }
    }
}
