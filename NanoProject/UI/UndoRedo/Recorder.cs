/*
 * Records editor changes as groups of steps and replays them backward for undo or forward for
 * redo. A caller brackets one user operation with Start and Stop. Between those calls the editor
 * uses the Record methods, and each one appends a step to the buffered RecorderOperation only
 * while the state is Recording. Stop pushes the finished operation onto the undo stack and clears
 * the redo stack, while Rewind drops the operation instead. UnDo and ReDo move one operation
 * between the two stacks and dispatch each of its steps, by object type and action, to the Create,
 * Delete, Change and related methods below, which edit the editor's flowchart, cells and connector
 * list. During replay the state is Unrecording, so any record call reached while those edits run
 * adds nothing.
 */
namespace NanoProject.UI.UndoRedo
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using NanoProject.Blocks;
    using NanoProject.UI.LogicEditor;
    using NanoProject.UI.Resources;

    /// <summary>
    /// Recorder class records UI editor events, which may then be 'played back' at a later time. Its
    /// main purpose is to provide an UnDo-ReDo capability. 
    /// </summary>
    internal sealed class Recorder
    {
        /// <summary>
        /// Gates every transition and record call: the Record methods act only in Recording, Start
        /// only in Stopped, ReStart only in Paused, and UnDo and ReDo hold Unrecording while they
        /// replay.
        /// </summary>
        private RecorderStates _RecorderState;
        /// <summary>
        /// The operation being recorded. Start sets it, and Stop, Rewind, UnDo and ReDo set it back
        /// to null, so it is non-null only while a recording is open.
        /// </summary>
        private RecorderOperation _RecorderBuffer;
        /// <summary>
        /// Completed operations, most recent on top. Stop pushes here, UnDo pops from here, and
        /// ReDo pushes back here.
        /// </summary>
        private Stack<RecorderOperation> _UnDoStack;
        /// <summary>
        /// Operations undone since the last Stop. Stop and EraseAll clear it, so recording a new
        /// operation ends the chance to redo older ones.
        /// </summary>
        private Stack<RecorderOperation> _ReDoStack;

        /// <summary>
        /// The editor that owns the chart, cells and connectors changed by replay, and the optional
        /// FrmRecorder display that the transitions keep in step.
        /// </summary>
        private FrmLogicEditorBase _Editor;

        public Recorder(FrmLogicEditorBase editor)
        {
            _Editor = editor;

            // A new recorder starts Stopped with no buffer, so nothing is recorded until Start is
            // called.
            _RecorderState  = RecorderStates.Stopped;
            _RecorderBuffer = null;

            _UnDoStack = new Stack<RecorderOperation>();
            _ReDoStack = new Stack<RecorderOperation>();
        }

        /// <summary>
        /// Reads the editor's FlowChart on each access rather than caching it, so it follows
        /// whatever chart the editor holds at that moment.
        /// </summary>
        private FlowChart _Flowchart
        {
            get { return _Editor.FlowChart; }
        }

        private Cells _Cells
        {
            get { return _Editor.Cells; }
        }

        /// <summary>
        /// Assigning this directly skips the transition checks that Start, Pause, ReStart and Stop
        /// apply.
        /// </summary>
        public RecorderStates State{
            get { return _RecorderState; }
            set { _RecorderState = value; }
        }

        /// <summary>
        /// Returns the recorder's own stack instance, so callers that push or pop through it change
        /// the recorder's history.
        /// </summary>
        public Stack<RecorderOperation> UnDoStack
        {
            get { return _UnDoStack; }
        }

        public Stack<RecorderOperation> ReDoStack
        {
            get { return _ReDoStack; }
        }

        /// <summary>
        /// The action argument is not used here; the appended NoOpStep holds only the comment.
        /// </summary>
        public void RecordNoOpStep(RecorderStepActions action, string comment)
        {
            // Like every Record method, this returns without effect unless the state is Recording,
            // so calls made while Stopped, Paused or replaying are dropped.
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }
            _RecorderBuffer.AddOperation(new NoOpStep(comment));
        }

        //=========================================================================================
        public void RecordBlockStep(RecorderStepActions action, BlockBase block)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // The step is built from the block as it stands now. For a Create step this is the
            // state that ReDo rebuilds through CreateBlock, and for a Delete step it is what UnDo
            // rebuilds.
            _RecorderBuffer.AddOperation(new BlockStep(action, block));
        }

	    //=========================================================================================
        public void RecordConnectionStep(RecorderStepActions action, BlockBase sourceBlock, Connection connection)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

		    // On replay the connection is found again by its type on the source block, so the step
		    // records the source block together with the connection.
		    _RecorderBuffer.AddOperation(new ConnectionStep (action, sourceBlock, connection));
        }
        
        //=========================================================================================
        public void RecordConnectorStep(RecorderStepActions action, int connectorID, bool saveBlockState)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // The connector is read by ID from the editor's current connector list, so the ID must
            // already be valid there.
            FCEConnector connector = _Editor.FCEConnectors[connectorID];

            // With saveBlockState, a Change snapshot of the block in the cell where the
            // connector's first segment starts is added ahead of the connector step. Because UnDo
            // walks steps backward, the connector is undone first and the block's earlier state is
            // restored after it, while ReDo applies the two in recorded order.
            if (saveBlockState)
            {
                _RecorderBuffer.AddOperation(new BlockStep(
                    RecorderStepActions.Change, 
                    _Editor.Cells[connector[0].Start.Address].Block));
            }
            
            _RecorderBuffer.AddOperation(new ConnectorStep(action, connectorID, connector));
        }

        //=========================================================================================
        public void RecordConnectorStep(RecorderStepActions action, FCEConnectorList fceConnectors, int connectorID)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // This overload reads the connector from the caller's list instead of the editor's,
            // and it never adds a block snapshot.
            FCEConnector connector = fceConnectors[connectorID];
            _RecorderBuffer.AddOperation(new ConnectorStep(action, connectorID, connector));
        }

        //=========================================================================================
        public void RecordRowStep(RecorderStepActions action, int rowIndex)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }
            // Only the row index is kept. On replay only Insert and Delete row actions have an
            // effect; any other action is ignored.
            _RecorderBuffer.AddOperation(new RowStep(action, rowIndex));
        }

        public void RecordRungStep(RecorderStepActions action, Rung rung)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }
            // This overload builds the step from a Rung object; the one below builds it from
            // explicit row values.
            _RecorderBuffer.AddOperation(new RungStep(action, rung));
        }

        public void RecordRungStep(RecorderStepActions action, int row, int height, bool insertRow)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }
            // CreateRung later reads Row and Height back from the step, and DeleteRung reads Row
            // and RowsInserted.
            _RecorderBuffer.AddOperation(new RungStep(action, row, height, insertRow));
        }

        public void RecordNoteStep(RecorderStepActions action, int noteNumber, Note note)
        {
            // User Interactions are occuring before opening the Editor
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // The replay methods look the step up by its NoteID, both in the flowchart's notes and
            // in a cell's note list.
            _RecorderBuffer.AddOperation(new NoteStep(action, noteNumber, note));
        }

        //=========================================================================================
        public void UnDo()
        {
            // Unrecording turns every Record call reached during replay into a no-op. The buffer
            // is set to null at the end whatever the state was, so any open recording is dropped
            // by an undo.
            _RecorderState = RecorderStates.Unrecording;
            // Pop throws InvalidOperationException on an empty stack; RecorderMenuEnable enables
            // the UnDo item only while this stack has items. The popped operation goes onto the
            // redo stack whole, so ReDo later replays the same step objects.
            RecorderOperation recOperation = null;
            
            // the entire item (associated with the Undo command) is popped off of the Stack
            // then it is processed by removing and undoing each step one at a time.                

            recOperation = _UnDoStack.Pop();

            // Once an item is undone it is placed at the top of the ReDo Stack...
            _ReDoStack.Push(recOperation);
            
            // Now we must undo each step associated with this Undo command...
            //	the start of the list contains the first steps recorded (and needs to be undone last)

            // so we remove and undo in reverse order (from end to start of list)
            for (int i = recOperation.Steps.Count - 1; i >= 0; i--)
            {
                // Reverse order example: steps recorded as create block then create connection are
                // undone as delete connection, then delete block, so each step is reversed against
                // the state that directly followed it.
                RecorderStep step = recOperation.Steps[i];
                // ObjectType must match the step's class, because each cast below uses as and a
                // mismatch would leave the variable null.
                switch (step.ObjectType)
                {
                    // Steps of type None change nothing in either direction.
                    case FlowChartObjectTypes.None:
                        break;

                    case FlowChartObjectTypes.Block:

                        // Undo applies the inverse for a block: a recorded Create is deleted and a
                        // recorded Delete is recreated. Change and SwapYesNo call the same methods
                        // that ReDo calls.
                        BlockStep blockStep = step as BlockStep;
                        switch (blockStep.Action)
                        {
                            case RecorderStepActions.Create: 
                                    DeleteBlock(blockStep);	
                                break;
                            case RecorderStepActions.Delete: 
                                    CreateBlock(blockStep);
                                break;
                            case RecorderStepActions.Change: 
                                    ChangeBlock(blockStep);	
                                break;						
                            case RecorderStepActions.SwapYesNo: 
                                    SwapYesNo(blockStep);	
                                break;						
                        }
                        break;
                    case FlowChartObjectTypes.Connection:
        
                        // Connections follow the same pattern as blocks: Create and Delete are
                        // inverted, and Change goes to ChangeConnection in both directions.
                        ConnectionStep cneStep = step as ConnectionStep;
                        switch (cneStep.Action)
                        {
                            case RecorderStepActions.Create: 
                                    DeleteConnection(cneStep);
                                break; 
                            case RecorderStepActions.Delete: 
                                    CreateConnection(cneStep);
                                break; 
                            case RecorderStepActions.Change: 
                                    ChangeConnection(cneStep);
                                break; 
                        } 
                        break;
                    case FlowChartObjectTypes.Connector:

                        // Remove and Restore are inverted here too: undoing a Remove restores the
                        // connector, and undoing a Restore removes it.
                        ConnectorStep cnrStep = step as ConnectorStep;
                        switch (cnrStep.Action)
                        {
                            case RecorderStepActions.Create: 
                                    DeleteConnector (cnrStep);
                                break;
                            case RecorderStepActions.Delete: 
                                    CreateConnector(cnrStep);
                                break;
                            case RecorderStepActions.Change: 
                                    ChangeConnector(cnrStep);
                                break; 
                            case RecorderStepActions.Remove: 
                                    RestoreConnector(cnrStep);
                                break; 
                            case RecorderStepActions.Restore: 
                                    RemoveConnector(cnrStep);
                                break; 
                        }
                        break;

                    //=================================================
                    case FlowChartObjectTypes.Row:

                        // Row steps handle only Delete and Insert; any other action falls through
                        // with no effect.
                        RowStep rowStep = step as RowStep;
                        switch (rowStep.Action)
                        {
                            case RecorderStepActions.Delete: 
                                    InsertRow(rowStep);
                                break;
                            case RecorderStepActions.Insert: 
                                    DeleteRow(rowStep);
                                break;
                        }
                        break;

                    case FlowChartObjectTypes.Rung:
                        
                        // Restore rung steps do nothing in either direction. Expand is undone by
                        // ContractRung, Remove by CreateRung, Insert by DeleteRung and Create by
                        // RemoveRung.
                        RungStep rungStep = step as RungStep;
                        switch (rungStep.Action)
                        {
                            case RecorderStepActions.Restore: 
                                break;

                            case RecorderStepActions.Expand: 
                                    ContractRung(rungStep);
                                break;

                            case RecorderStepActions.Remove: 
                                    CreateRung(rungStep);
                                break;

                            case RecorderStepActions.Insert: 
                                    DeleteRung(rungStep);
                                break;

                            case RecorderStepActions.Create: 
                                    RemoveRung(rungStep);
                                break;
                        }
                        break;

                    case FlowChartObjectTypes.Note:
                            // Note steps invert Create and Delete; Change goes to ChangeNote,
                            // which flips the step between the two states.
                            NoteStep noteStep = step as NoteStep;

                            switch (noteStep.Action)
                            {
                                case RecorderStepActions.Create: 
                                        DeleteNote(noteStep);
                                    break;
                                case RecorderStepActions.Delete: 
                                        CreateNote(noteStep);
                                    break;
                                case RecorderStepActions.Change: 
                                        ChangeNote(noteStep);
                                    break;
                            }
                        break;
                    // An unlisted object type throws partway through the loop. By then the steps
                    // before it are already reversed and the operation has already moved to the
                    // redo stack.
                    default:
                        throw new Exception ("Recorder.Undo: Invalid RecorderOperation type.");
                }
            }
            _RecorderBuffer = null;

            // The recorder form, when open, is told only after all the steps have been applied.
            if (_Editor.FrmRecorder != null)
            {
                _Editor.FrmRecorder.UnDo();
            }

            // The state returns to Stopped so that Start can open the next recording.
            _RecorderState = RecorderStates.Stopped;
        }

        //=========================================================================================
        public void ReDo()
        {
            // Mirror of UnDo. It pops from the redo stack, which throws if the stack is empty; the
            // ReDo menu item is enabled only while that stack has items. It then pushes the
            // operation onto the undo stack and replays its steps in recorded order, applying each
            // action as recorded.
            _RecorderState = RecorderStates.Unrecording;
            RecorderOperation recOperation = null;

            // the entire item (associated with the Redo command) is popped off of the Stack
            // then it is processed by removing and redoing each step one at a time.

            recOperation = _ReDoStack.Pop();

            // Once an item is redone it is placed at the top of the UnDo Stack
            _UnDoStack.Push(recOperation);

            // Now we must redo each step associated with this Redo command...
            //  the start of the list contains the first steps recorded (and needs to be redone first)

            // so we remove and redo in normal order (from start to end of list)
            for (int i = 0; i < recOperation.Steps.Count; i++)
            {
                // Forward order example: create block then create connection rebuilds the block
                // first, so the source block is already in its cell when CreateConnection looks it
                // up.
                RecorderStep step = recOperation.Steps[i];
                switch (step.ObjectType)
                {
                    case FlowChartObjectTypes.None:
                        break;

                    case FlowChartObjectTypes.Block:
                        BlockStep blockStep = step as BlockStep;
                        switch (blockStep.Action)
                        {
                            case RecorderStepActions.Create: 
                                    CreateBlock(blockStep);
                                break;						
                            case RecorderStepActions.Delete:
                                    DeleteBlock(blockStep);
                                break;						
                            case RecorderStepActions.Change:
                                    ChangeBlock(blockStep);
                                break;						
                            case RecorderStepActions.SwapYesNo: 
                                    SwapYesNo(blockStep);
                                break;						
                        }
                        break;

                    case FlowChartObjectTypes.Connection:
                        ConnectionStep cneStep = step as ConnectionStep;
                        switch (cneStep.Action)
                        {
                            case RecorderStepActions.Create:
                                    CreateConnection(cneStep);
                                break;
                            case RecorderStepActions.Delete:
                                    DeleteConnection(cneStep);
                                break;
                            case RecorderStepActions.Change:
                                    ChangeConnection(cneStep);
                                break;
                        }
                        break;

                    case FlowChartObjectTypes.Connector:

                        ConnectorStep cnrStep = step as ConnectorStep;
                        switch (cnrStep.Action)
                        {
                            case RecorderStepActions.Create: 
                                    CreateConnector (cnrStep);
                                break; 
                            case RecorderStepActions.Delete: 
                                    DeleteConnector(cnrStep);
                                break; 
                            case RecorderStepActions.Change: 
                                    ChangeConnector(cnrStep);
                                break; 
                            case RecorderStepActions.Remove: 
                                    RemoveConnector (cnrStep);
                                break; 
                            case RecorderStepActions.Restore: 
                                    RestoreConnector(cnrStep);
                                break; 
                        }

                        break;

                    case FlowChartObjectTypes.Row:

                        RowStep rowStep = step as RowStep;

                        switch (rowStep.Action)
                        {
                            case RecorderStepActions.Delete: 
                                    DeleteRow(rowStep);
                                break;
                            
                            case RecorderStepActions.Insert: 
                                    InsertRow(rowStep);
                                break;
                        }
                        break;

                    case FlowChartObjectTypes.Rung:
                        
                        RungStep rungStep = step as RungStep;
                        switch (rungStep.Action)
                        {
                            // Restore does nothing here, as in UnDo. Expand, Remove, Insert and
                            // Create each call the method of the same name.
                            case RecorderStepActions.Restore: 
                                break;

                            case RecorderStepActions.Expand: 
                                    ExpandRung(rungStep);
                                break;

                            case RecorderStepActions.Remove: 
                                    RemoveRung(rungStep);
                                break;

                            case RecorderStepActions.Insert: 
                                    InsertRung(rungStep);
                                break;

                            case RecorderStepActions.Create: 
                                    CreateRung(rungStep);
                                break;
                        }
                        break;

                    case FlowChartObjectTypes.Note:
                            NoteStep noteStep = step as NoteStep;
                            switch (noteStep.Action)
                            {
                                case RecorderStepActions.Create: 
                                        CreateNote(noteStep);
                                    break;
                                case RecorderStepActions.Delete: 
                                        DeleteNote(noteStep);
                                    break;
                                case RecorderStepActions.Change: 
                                        ChangeNote(noteStep);
                                    break;
                            }
                        break;
                    // As in UnDo, an unlisted object type throws after the earlier steps have
                    // already been reapplied.
                    default:
                        throw new Exception ("Recorder.Redo: Invalid RecorderOperation type.");
                }
            }
            _RecorderBuffer = null;
            if (_Editor.FrmRecorder != null)
            {
                _Editor.FrmRecorder.ReDo();
            }

            _RecorderState = RecorderStates.Stopped;
        }
        
        //=========================================================================================
        public void Start(RecorderOperationTypes opType, string itemStr)
        {
            // Start is ignored while Recording, Paused or Unrecording, so an open recording is
            // never replaced; the caller must Stop or Rewind it first.
            if ( _RecorderState != RecorderStates.Stopped )
            {
                return;
            }

            // Get name of operation
            string opTypeName = LocalizedOperationName(opType);

            // Label example: if the localized name is "Delete" and itemStr is "Block 3", the
            // operation is labelled "Delete Block 3". An operation type with no localized name
            // throws before the buffer is created.
            _RecorderBuffer = new RecorderOperation(opType, string.Format("{0} {1}", opTypeName, itemStr));
            
            _RecorderState = RecorderStates.Recording;
            
            RecorderMenuEnable();
        }

        //=========================================================================================
        public void Pause()
        {
            // Can only Pause recording that is occuring
            if (_RecorderState != RecorderStates.Recording)
            {
                // Paused keeps the buffer but turns Record calls into no-ops until ReStart.
                return;
            }

            _RecorderState = RecorderStates.Paused;
        }

        //=========================================================================================
        public void ReStart()
        {
            // Can only ReStart a Paused recording
            if (_RecorderState != RecorderStates.Paused)
            {
                return;
            }
            // Resumes appending to the same buffer, so steps recorded before and after the pause
            // end up in one undo item.
            _RecorderState = RecorderStates.Recording;

            RecorderMenuEnable();
        }

        //=========================================================================================
        public void Stop()
        {

            // Can only Stop recording that is occuring
            // Note: No stop call when I have called pause
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // The finished operation becomes the newest undo item, and the redo history is dropped
            // because it was recorded against the chart before this change. An operation with zero
            // steps is still pushed.
            _UnDoStack.Push(_RecorderBuffer);
            _ReDoStack.Clear();
            
            _RecorderBuffer = null;
            _RecorderState  = RecorderStates.Stopped;

            // Re-Display recorded operations
            if (_Editor.FrmRecorder != null) 
            {
                // When FrmRecorder is open it redisplays the recorded operations.
                _Editor.FrmRecorder.Stop();
            }

            RecorderMenuEnable();
        }

        //=========================================================================================
        public void Rewind()
        {
            // Can only Rewind recording that is occuring
            if (_RecorderState != RecorderStates.Recording)
            {
                return;
            }

            // Discards the open recording without pushing it. Chart edits already made stay in
            // place, and neither stack changes.
            _RecorderBuffer = null;
            _RecorderState = RecorderStates.Stopped;

            // Rewind Display recorded operations
            if (_Editor.FrmRecorder != null) 
            {
                _Editor.FrmRecorder.Rewind();
            }

            RecorderMenuEnable();
        }

        //=========================================================================================
        public void EraseAll()
        {
            // Erase all records...
            Stop();
            // The Stop call above pushes any open recording first, and clearing both stacks then
            // erases it too. A Paused recording is not stopped, so its buffer and Paused state
            // survive.
            _UnDoStack.Clear();
            _ReDoStack.Clear();
            if (_Editor.FrmRecorder != null) 
            {
                _Editor.FrmRecorder.EraseAll();
            }

            RecorderMenuEnable();
        }

        //=========================================================================================
        public void EraseLastItem()
        {
            // Acts only while Stopped. Pop throws if the undo stack is empty, and the redo stack
            // is left untouched.
            if (_RecorderState != RecorderStates.Stopped)
            {
                return;
            }
            _UnDoStack.Pop();
            if (_Editor.FrmRecorder != null)
            {         
                _Editor.FrmRecorder.EraseLastItem();
            }

            RecorderMenuEnable();
        }

        //=========================================================================================
        public string LocalizedStepName(RecorderStepActions action)
        {
            // Only Create, Delete and Change have names here; any other action, such as Insert,
            // Remove, Restore, Expand or SwapYesNo, throws.
            switch (action)
            {
                case RecorderStepActions.Create:
                    return Resources.UnDo_StepAction_Create;

                case RecorderStepActions.Delete:
                    return Resources.UnDo_StepAction_Delete;

                case RecorderStepActions.Change:
                    return Resources.UnDo_StepAction_Change;

                default:
                    throw new Exception("FlowChartEditor.OperationTypeName: Undefined Op Type Passed");
            }
        }

        //=========================================================================================
        public string LocalizedOperationName(RecorderOperationTypes operation)
        {
            // Maps each of the fourteen listed operation types to a resource string. Any other
            // value throws, which also stops Start before it opens a recording.
            switch (operation)
            {
                case RecorderOperationTypes.Create:
                    return Resources.UnDo_Operation_Create;

                case RecorderOperationTypes.Cut:
                    return Resources.UnDo_Operation_Cut;

                case RecorderOperationTypes.Delete:
                    return Resources.UnDo_Operation_Delete;

                case RecorderOperationTypes.Edit:
                    return Resources.UnDo_Operation_Edit;

                case RecorderOperationTypes.Insert:
                    return Resources.UnDo_Operation_Insert;

                case RecorderOperationTypes.Move:
                    return Resources.UnDo_Operation_Move;

                case RecorderOperationTypes.Paste:
                    return Resources.UnDo_Operation_Paste;

                case RecorderOperationTypes.Resize:
                    return Resources.UnDo_Operation_Resize;

                case RecorderOperationTypes.DropRung:
                    return Resources.UnDo_Operation_DropRung;

                case RecorderOperationTypes.DeleteRung:
                    return Resources.UnDo_Operation_DeleteRung;

                case RecorderOperationTypes.CutRung:
                    return Resources.UnDo_Operation_CutRung;

                case RecorderOperationTypes.DropElement:
                    return Resources.UnDo_Operation_DropElement;

                case RecorderOperationTypes.DeleteElement:
                    return Resources.UnDo_Operation_DeleteElement;

                case RecorderOperationTypes.ReplaceElement:
                    return Resources.UnDo_Operation_ReplaceElement;

                default:
                    throw new Exception("FlowChartEditor.OperationTypeName: Undefined Op Type Passed");
            }
        }

        //==========================================================================================
        private void RecorderMenuEnable()
        {
            // see instances where Recorder Menus are disabled triggered by form activation
            // this enable/disable triggers when Editor is moved to background and when
            // it is moved to foreground. At times I may lose RecordMenu capability.
            // This function is called at every point I change Recorder Events
            _Editor.EditMenuItemEnable(_UnDoStack.Count > 0, EditMenuItems.UnDo);
            // The ReDo item follows the same rule: it is enabled exactly when the redo stack is
            // non-empty.
            _Editor.EditMenuItemEnable(_ReDoStack.Count > 0, EditMenuItems.ReDo);
        }

        //=========================================================================================
        public void DeleteBlock(BlockStep blockStep)
        {
            BlockBase block = null;

            // A RungEnd is found by address through the flowchart rather than through a cell,
            // which matches the rule below that a RungEnd keeps its cell contents.
            if (blockStep.RecordedBlock.Type != BlockTypes.RungEnd)
            {
                block = _Editor.Cells[blockStep.RecordedBlock.Address].Block;
            }
            else
            {
                block = _Editor.FlowChart.FindRungEnd(blockStep.RecordedBlock.Address);
            }
            // In a ladder chart the block leaves its rung before it leaves the flowchart, and the
            // rung is collapsed last, once the block and its cell have been cleared.
            if (_Editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                Rung rung = _Editor.FlowChart.GetRung(block.Row);
                rung.DeleteBlock(block);
            }

            // The Deleted block will be uneditable until after we re-collapse the rung...
            _Editor.FlowChart.DeleteBlock(block);

            // Do not remove cell contents for RungEnd blocks...
            if (block.Type != BlockTypes.RungEnd)
            {
                _Editor.DeleteCellBlock (block.Address);
            }

            // The Deleted block will be uneditable until after we re-collapse the rung...
            if (_Editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                _Editor.Recorder_CollapseLastRung(block.Row);
            }
        }

        //=========================================================================================
        public void CreateBlock(BlockStep blockStep)
        {
            // The chart receives the result of DeepCopy rather than the step's own recorded block,
            // so the step still holds its recorded block for later replays.
            BlockBase recreateBlock = blockStep.RecordedBlock.DeepCopy();

            recreateBlock.UpdateBlockText();

            // Deleted is cleared whatever the recorded block carried, so the rebuilt block is live
            // in the chart.
            recreateBlock.Deleted = false;

            if (_Editor.FlowChart.Type == ChartTypes.LadderChart)
            {
                // A block below the last rung's last row is attached to the last rung. For
                // example, if the last rung ends at row 10, a block at row 12 goes to that rung,
                // while a block at row 4 goes to the rung GetRung returns for row 4.
                Rung rung  = recreateBlock.Row > _Flowchart.LastRung.LastRow ? 
                             _Editor.FlowChart.LastRung : _Editor.FlowChart.GetRung(recreateBlock.Row);
                
                rung.AddBlock(recreateBlock);
                _Editor.FlowChart.AddBlock(recreateBlock, false);
            }
            else
            {
                _Editor.FlowChart.AddBlock(recreateBlock, false);
            }

            Cell cell = null;

            // Re-connect this block to the associated cells...
            for (int i = 0; i < recreateBlock.Height; i++)
            {
                // Every row the block covers is relinked. For example, with Height 3 at row 4, the
                // cell at row 4 becomes the root with no RootCell, and the cells at rows 5 and 6
                // in the same column point back to it.
                cell = _Editor.Cells.GetCell(recreateBlock.Row + i, recreateBlock.Col);
                cell.Block = recreateBlock;
                if (i == 0)
                {
                    cell.RootCell = null;
                    cell.IsRootCell = true;
                }
                else
                {
                    cell.RootCell = _Editor.Cells.GetCell(recreateBlock.Address);
                    cell.IsRootCell = false;
                }
            }

            // Text is laid out from the block's root cell only.
            _Editor.Layout_CellText(_Editor.Cells.GetCell(recreateBlock.Address));
        }

        //=========================================================================================
        public void ChangeBlock(BlockStep blockStep)
        {
            // UnDo and ReDo both route Change steps here. This method applies the recorded values,
            // then hands SwapOperation a step built from the live block before the overwrite, for
            // the next replay in the other direction.
            BlockBase recordedBlock = blockStep.RecordedBlock;
            
            // The live block is located through the cell at the recorded block's address.
            BlockBase block = _Editor.Cells[blockStep.RecordedBlock.Address].Block;
            
            BlockStep oppBlockStep = new BlockStep(RecorderStepActions.Change, block);

            // Only these seven fields are restored; all other state of the live block is kept.
            block.Number  = recordedBlock.Number;
            block.Comments = recordedBlock.Comments;
            block.Row   = recordedBlock.Row;
            block.Col = recordedBlock.Col;
            block.Height = recordedBlock.Height;
            block.ExpressionStr = recordedBlock.ExpressionStr;
            block.Misc_Storage = recordedBlock.Misc_Storage;

            // Text, cell layout and cross references are refreshed only after all fields are set,
            // so they reflect the new values together.
            block.UpdateBlockText();
            _Editor.Layout_CellText(_Editor.Cells[block.Address]);
            block.UpdateXRef ();

            blockStep.SwapOperation(oppBlockStep);
        }

        //=========================================================================================
        public void SwapYesNo(BlockStep blockStep)
        {
            // Called the same way by UnDo and ReDo; it invokes the editor's SwapBlockYesNo at the
            // recorded address.
            _Editor.SwapBlockYesNo(blockStep.RecordedBlock.Address);
        }

        //=========================================================================================
        public void DeleteConnection(ConnectionStep connectionStep)
        {
            BlockBase sourceBlock = null;

            // A RungEnd source is found through the rung that GetRung returns for the row above
            // the recorded address; a recorded row of 8 looks up row 7.
            if (connectionStep.SourceType == BlockTypes.RungEnd)
            {
                Rung sourceRung = _Flowchart.GetRung(connectionStep.SourceAddress.Row - 1);
                sourceBlock = sourceRung.RungEnd;
            }
            else
            {
                sourceBlock = _Editor.Cells[connectionStep.SourceAddress].Block;
            }

            // The connection is chosen by its type on the source block and is cleared rather than
            // removed: the recorded source anchor is put back, the destination anchor becomes
            // None, there is no destination block and OneScanWait is off.
            Connection con = sourceBlock.Connections.FindConnection(connectionStep.ConnectionType);
            con.SourceAnchor = connectionStep.SourceAnchor;
            con.DestAnchor   = Anchors.None;
            con.DestBlock    = null;
            con.OneScanWait  = false;
        }

        //=========================================================================================
        public void CreateConnection(ConnectionStep connectionStep)
        {
            BlockBase sourceBlock = null;
            BlockBase destBlock = null;

            // There is an existing Block or Rung End that we are creating connection to ...
            if (connectionStep.SourceType == BlockTypes.RungEnd)
            {
                Rung sourceRung = _Flowchart.GetRung(connectionStep.SourceAddress.Row - 1);
                sourceBlock = sourceRung.RungEnd;
            }
            else
            {
                sourceBlock = _Editor.Cells[connectionStep.SourceAddress].Block;
            }

            // A RungEnd destination uses the same row-minus-one lookup as the source. A
            // destination of BlockAddress.None leaves destBlock null, which gives a connection
            // with no target.
            if (connectionStep.DestType == BlockTypes.RungEnd)
            {
                Rung destRung = _Flowchart.GetRung(connectionStep.DestAddress.Row - 1);
                destBlock = destRung.RungEnd;
            }
            else if (connectionStep.DestAddress != BlockAddress.None)
            {
                destBlock = _Editor.Cells[connectionStep.DestAddress].Block;
            }
            
            // The four recorded fields are written back onto the existing connection, found by its
            // type on the source block.
            Connection con = sourceBlock.Connections.FindConnection(connectionStep.ConnectionType);
            con.SourceAnchor = connectionStep.SourceAnchor;
            con.DestAnchor = connectionStep.DestAnchor;
            con.DestBlock = destBlock;
            con.OneScanWait = connectionStep.OneScanWait;
        }

        //=========================================================================================
        public void ChangeConnection(ConnectionStep connectionStep)
        {
            // Manually creating a new Connection using the saved data
            BlockBase sourceBlock;
            // Unlike Delete and Create, this method finds a RungEnd source with FindRungEnd at the
            // recorded address.
            if (connectionStep.SourceType != BlockTypes.RungEnd)
            {
                sourceBlock = _Editor.Cells[connectionStep.SourceAddress].Block;
            }
            else
            {
                sourceBlock = _Editor.FlowChart.FindRungEnd(connectionStep.SourceAddress);
            }

            Connection con = sourceBlock.Connections.FindConnection(connectionStep.ConnectionType);

            // A step built from the connection before it changes. SwapOperation receives it at the
            // end so the next replay of this Change step can move the connection back.
            ConnectionStep preChangedConnectionStep = 
                            new ConnectionStep(RecorderStepActions.Change, sourceBlock, con);

            // change connection to point to the saved destination...
            con.DestAnchor = connectionStep.DestAnchor;
            con.OneScanWait = connectionStep.OneScanWait;

            // The source anchor stays as it is; only the destination anchor, OneScanWait and
            // destination block change.
            if (connectionStep.DestAddress == BlockAddress.None)
            {
                con.DestBlock = null;
            }
            else
            {
                BlockBase destBlock = null;

                // A RungEnd destination is taken from the rung that holds the source block's row,
                // not looked up from DestAddress.
                if (connectionStep.DestType == BlockTypes.RungEnd)
                {
                    Rung destRung = _Editor.FlowChart.GetRung(sourceBlock.Row);
                    destBlock = destRung.RungEnd;
                }
                else
                {
                    destBlock = _Editor.Cells[connectionStep.DestAddress].Block;
                }

                con.DestBlock = destBlock;
            }

            connectionStep.SwapOperation(preChangedConnectionStep);
        }

        //=========================================================================================
        public void DeleteConnector(ConnectorStep connectorStep)
        {
            // The live connector is identified by its first segment point, not by the recorded ID.
            // A result of -1 means no connector starts there, and nothing is deleted.
            int connectorID = _Editor.FCEConnectors.GetConnectorID(connectorStep.Connector.FirstSegmentPoint);
            if (connectorID != -1)
            {
                _Editor.FCEConnectors.DeleteConnector(_Editor.Cells, connectorID);
            }
        }

        //=========================================================================================
        public void CreateConnector(ConnectorStep connectorStep)
        {
            // The step's own connector object is put back into the cells and the list.
            FCEConnector recreatedConnector = connectorStep.Connector;
            
            // Restore Connector to Cell Segments
            foreach(Segment seg in recreatedConnector)
            {
                // Restore Head Segment to Cells
                _Editor.Cells[seg.Start.Address].Segments.Add(seg);
                
                // Restore Tail Segment to Cells (only if different from Head)
                if (seg.Start.Address != seg.End.Address)
                {
                    // The end cell may not exist yet, so one is created at that row and column
                    // before the segment is added to it. A segment that starts and ends in the
                    // same cell is added only once.
                    if (_Editor.Cells[seg.End.Address] == null)
                    {
                        _Editor.Cells[seg.End.Address] = 
                            new Cell(seg.End.Address.Row, seg.End.Address.Col);
                    }
                    _Editor.Cells[seg.End.Address].Segments.Add(seg);
                }
            }

            // Restore Connector to Connector List
            BlockBase startBlock = _Editor.Cells[recreatedConnector.StartCellAddress].Block;
            // The start block's connection at the first segment's anchor is pointed at the block
            // in the end cell, arriving at the last segment's anchor. After that the connector is
            // registered again under its recorded ID.
            Anchors startAnchor  = recreatedConnector.FirstSegmentPoint.Anchor;
            
            Connection startConnection = startBlock.Connections.FindConnection(startAnchor);

            startConnection.DestAnchor = recreatedConnector.LastSegmentPoint.Anchor;

            startConnection.DestBlock = _Editor.Cells[recreatedConnector.EndCellAddress].Block;

            _Editor.FCEConnectors.RestoreConnector(recreatedConnector, connectorStep.ConnectorID);
        }

        //=========================================================================================
        public void ChangeConnector(ConnectorStep connectorStep)
        {
        }

        //=========================================================================================
        public void RestoreConnector(ConnectorStep connectorStep)
        {
            // The connector is registered under its recorded ID first, because the linking call
            // that follows addresses the connector by that ID.
            _Editor.FCEConnectors.RestoreConnector(
                        connectorStep.Connector.DeepCopy(), connectorStep.ConnectorID);
            _Editor.FCEConnectors.LinkSegmentsToCells(_Editor.Cells, connectorStep.ConnectorID);
        }

        //=========================================================================================
        public void RemoveConnector(ConnectorStep connectorStep)
        {
            // Must remove the connector forst because we expect empty processing operations to
            // all be cells that are not yet linked into a connector. eg. there are currently
            // cells with NULL references for the entire length of the connection that is being removed
            _Editor.FCEConnectors.UnlinkSegmentsFromCells(_Editor.Cells, connectorStep.ConnectorID);
            _Editor.FCEConnectors.RemoveConnector(connectorStep.ConnectorID);
        }

        //=========================================================================================
        public void DeleteRow(RowStep rowStep)
        {
            // Row edits are delegated to the editor; the step carries only the row index.
            _Editor.Recorder_RowDelete(rowStep.RowIndex);
        }

        //=========================================================================================
        public void InsertRow(RowStep rowStep)
        {
            _Editor.Recorder_RowInsert(rowStep.RowIndex);
        }


        #region Rungs

        //=========================================================================================
        public void RemoveRung(RungStep rungStep)
        {
            // Rung edits are delegated to the editor and keyed by the recorded row.
            _Editor.Recorder_RungRemove(rungStep.Row);
        }

        //=========================================================================================
        public void DeleteRung(RungStep rungStep)
        {
            // Passes RowsInserted along with the row so the editor can undo the rung together with
            // any rows its insertion added.
            _Editor.Recorder_RungDelete(rungStep.Row, rungStep.RowsInserted);
        }

        //=========================================================================================
        public void InsertRung(RungStep rungStep)
        {
            _Editor.Recorder_RungInsert(rungStep.Row);
        }

        //=========================================================================================
        public void CreateRung(RungStep rungStep)
        {
            // Rebuilds a rung at the recorded row with the recorded height.
            _Editor.Recorder_RungCreate(rungStep.Row, rungStep.Height);
        }

        //=========================================================================================
        public void ExpandRung(RungStep rungStep)
        {
            // Grows the rung at the recorded row by one row, so a rung ending at row 9 now ends at
            // row 10. UnDo pairs Expand with ContractRung to reverse it.
            Rung rung = _Editor.FlowChart.GetRung(rungStep.Row); 
            rung.LastRow = rung.LastRow + 1;
        }

        //=========================================================================================
        public void ContractRung(RungStep rungStep)
        {
            // Shrinks the rung by one row, so a rung ending at row 10 ends at row 9 again.
            Rung rung = _Editor.FlowChart.GetRung(rungStep.Row);
            rung.LastRow = rung.LastRow - 1;
        }
        #endregion


        //=========================================================================================
        public void DeleteNote(NoteStep noteStep)
        {
            // Delete Note data from FlowChart...
            Note note = _Editor.FlowChart.Notes[noteStep.NoteID];
            // The note was read before this deletion so that its address is still known when its
            // entry is removed from the cell below.
            _Editor.FlowChart.DeleteNote(noteStep.NoteID);
            
            Cell cell = _Editor.Cells[note.Address];
            cell.Notes.Remove(noteStep.NoteID);
        }
        
        //=========================================================================================
        public void CreateNote(NoteStep noteStep)
        {
            _Editor.FlowChart.Notes.IndexOfKey(noteStep.NoteID);

            // Deleted is cleared so the restored note is live, and the recorded note object itself
            // goes back into the flowchart under its ID.
            noteStep.RecordedNote.Deleted = false;
            _Editor.FlowChart.Notes[noteStep.NoteID] = noteStep.RecordedNote;

            // Redisplay Note on UI Editor cells...
            Cell cell = _Editor.Cells.GetCell(
                                    noteStep.RecordedNote.Address.Row, noteStep.RecordedNote.Address.Col);

            // The cell receives a freshly laid-out entry keyed by the note's ID.
            cell.Notes.Add(noteStep.RecordedNote.ID, 
                                                _Editor.Layout_Note(noteStep.RecordedNote));
        }

        //=========================================================================================
        public void ChangeNote(NoteStep noteStep)
        {
            // Manually creating a new Note using the saved data
            Note note = _Editor.FlowChart.Notes[noteStep.NoteID];

            // A step built from the live note before any field changes. SwapOperation receives it
            // at the end so the next replay in the other direction can restore the note.
            NoteStep newNoteStep = new NoteStep(RecorderStepActions.Change, noteStep.NoteID, note);

            // On a move the entry is first removed from the old cell, because once the address
            // changes that cell can no longer be reached from the note.
            if (note.Address != noteStep.RecordedNote.Address)
            {
                _Editor.Cells[note.Address].Notes.Remove(noteStep.NoteID);
                note.Address = new BlockAddress(noteStep.RecordedNote.Address.Row, 
                                                noteStep.RecordedNote.Address.Col);
            }
            if (note.LayoutRect != noteStep.RecordedNote.LayoutRect)
            {
                note.LayoutRect = new RectangleF(
                                    noteStep.RecordedNote.LayoutRect.X,
                                    noteStep.RecordedNote.LayoutRect.Y,
                                    noteStep.RecordedNote.LayoutRect.Width,
                                    noteStep.RecordedNote.LayoutRect.Height);
            }
            // Font is compared by reference, so an equal font held in a different instance is
            // still assigned.
            if ((object)note.Font != (object)noteStep.RecordedNote.Font)
            {
                note.Font = noteStep.RecordedNote.Font;
            }
            if (note.NoteAlignment != noteStep.RecordedNote.NoteAlignment) 
            { 
                note.NoteAlignment = noteStep.RecordedNote.NoteAlignment;
            }
            if (note.Border != noteStep.RecordedNote.Border)    
            { 
                note.Border = noteStep.RecordedNote.Border; 
            }
            if (note.Text != noteStep.RecordedNote.Text)       
            {
                note.Text = noteStep.RecordedNote.Text;     
            }

            // Removing before adding leaves one entry per note ID in the cell at the current
            // address, with its layout rebuilt from the updated fields.
            _Editor.Cells[note.Address].Notes.Remove(noteStep.NoteID);
            _Editor.Cells[note.Address].Notes.Add(noteStep.NoteID, _Editor.Layout_Note(note));
            noteStep.SwapOperation(newNoteStep);
        }

        //=========================================================================================
        private void Dump()
	    {
		    // Steps exist to dump only while a recording buffer is open; between recordings the
		    // buffer is null and nothing is written.
		    if (_RecorderBuffer != null)
		    {
                foreach(RecorderStep recStep in _RecorderBuffer.Steps)
                {
                    recStep.Dump();
                }
		    }
	    }
    }
}
