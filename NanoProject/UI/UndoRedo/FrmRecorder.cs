/*
 * Shows a Recorder's undo and redo history as two trees: each operation is a top-level node and
 * its steps are numbered child nodes. Setup must run before the form loads, because Load builds
 * the trees from the recorder's stacks and every handler uses the editor and recorder it stores.
 * After loading, the editor keeps the trees in step by calling Stop, UnDo, ReDo and the Erase
 * methods. The buttons here only pass the request to the editor. ReExpand then sets expansion,
 * button states and labels.
 */
using System;
using System.Windows.Forms;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;

namespace NanoProject.UI.UndoRedo
{
    internal partial class FrmRecorder : Form
    {
        private FrmLogicEditorBase _LogicEditor = null;
        private Recorder _Recorder = null;
        /// <summary>
        /// When true, every ReExpand collapses both trees and opens only each tree's first node. It
        /// follows the checkbox.
        /// </summary>
        private bool _AutoExpand = true;

        public FrmRecorder()
        {
            InitializeComponent();

            _AutoExpand = true;
            // Setting Checked may raise CheckedChanged, which writes the same value back into
            // _AutoExpand.
            chkAutoExpand.Checked = _AutoExpand;
            btnExpand.Text = _AutoExpand ? @"Collapse" : @"Expand";
        }

        public void Setup(FrmLogicEditorBase editor,
            Recorder recorder)
        {
            _LogicEditor = editor;
            _Recorder = recorder;
        }

        private void FrmRecorder_Load(object sender,
            EventArgs e)
        {
            LoadTrees();
        }

        private void FrmRecorder_FormClosed(object sender,
            FormClosedEventArgs e)
        {
            // Tells the editor that this form has closed. This needs Setup to have given it an
            // editor.
            _LogicEditor.RecorderFormClosed();
        }

        private void LoadTrees()
        {
            // Nodes are appended in the order the stack enumerates them, so the first operation
            // enumerated becomes Nodes[0]. The other methods treat Nodes[0] as the newest entry.
            // Each prefix is the node count before the add: 0, 1, 2 and so on.
            foreach (var operation in _Recorder.UnDoStack)
            {
                var unDoNode =
                    new TreeNode(string.Format(@"{0}, {1}", treeUnDo.Nodes.Count, operation.ToString()));
                treeUnDo.Nodes.Add(unDoNode);
                // Selecting the new node makes the loop below add the steps under it.
                treeUnDo.SelectedNode = unDoNode;

                int i = 0;
                foreach (var step in operation.Steps)
                {
                    var node = new TreeNode(string.Format("{0}, {1}", i, step.ToString()));
                    treeUnDo.SelectedNode.Nodes.Add(node);
                    ++i;
                }
            }

            foreach (var operation in _Recorder.ReDoStack)
            {
                var reDoNode =
                    new TreeNode(string.Format(@"{0}, {1}", treeReDo.Nodes.Count, operation.ToString()));
                treeReDo.Nodes.Add(reDoNode);
                treeReDo.SelectedNode = reDoNode;

                int i = 0;
                foreach (var step in operation.Steps)
                {
                    var node = new TreeNode(string.Format("{0}, {1}", i, step.ToString()));
                    treeReDo.SelectedNode.Nodes.Add(node);
                    ++i;
                }
            }

            ReExpand();
        }

        private void ReExpand()
        {
            // Collapsing first keeps only the newest operation open in each tree.
            if (_AutoExpand &&
                treeUnDo.Nodes.Count > 0)
            {
                treeUnDo.CollapseAll();
                treeUnDo.Nodes[0].Expand();
            }

            if (_AutoExpand &&
                treeReDo.Nodes.Count > 0)
            {
                treeReDo.CollapseAll();
                treeReDo.Nodes[0].Expand();
            }

            // Buttons follow the tree counts, while the labels below read the recorder's stacks
            // directly.
            btnUnDo.Enabled = treeUnDo.Nodes.Count > 0;
            btnReDo.Enabled = treeReDo.Nodes.Count > 0;

            if (_Recorder.UnDoStack.Count == 0)
            {
                lblUnDo.Text = Resources.Resources.UnDo_Menu_NothingToUndo;
            }
            else
            {
                lblUnDo.Text =
                    string.Format(Resources.Resources.UnDo_Menu, _Recorder.UnDoStack.Peek().Description) +
                    Resources.Resources.UnDo_Suffix;
            }

            if (_Recorder.ReDoStack.Count == 0)
            {
                lblReDo.Text = Resources.Resources.ReDo_Menu_NothingToRedo;
            }
            else
            {
                lblReDo.Text =
                    string.Format(Resources.Resources.ReDo_Menu, _Recorder.ReDoStack.Peek().Description) +
                    Resources.Resources.ReDo_Suffix;
            }
        }

        /// <summary>
        /// Call this once the new operation is on top of the undo stack. With 3 undo nodes, it is
        /// inserted at the top as "3, ...". A new operation empties the redo tree.
        /// </summary>
        public void Stop()
        {
            var operation = _Recorder.UnDoStack.Peek();

            var unDoNode = new TreeNode(string.Format(@"{0}, {1}", treeUnDo.Nodes.Count, operation.ToString()));
            treeUnDo.Nodes.Insert(0, unDoNode);
            treeUnDo.SelectedNode = unDoNode;

            int i = 0;
            foreach (var step in operation.Steps)
            {
                var node = new TreeNode(string.Format("{0}, {1}", i, step.ToString()));
                treeUnDo.SelectedNode.Nodes.Add(node);
                ++i;
            }

            treeReDo.Nodes.Clear();

            ReExpand();
        }

        public void Rewind()
        {
        }

        public void UnDo()
        {
            var redo = treeUnDo.Nodes[0];
            treeUnDo.Nodes.RemoveAt(0);
            // Renumbers the moved node while keeping its text from the comma onward. For example,
            // "5, Move" with 2 redo nodes becomes "2, Move". This expects at least one undo node
            // and a comma in the text.
            redo.Text = string.Format(@"{0}{1}", treeReDo.Nodes.Count, redo.Text.Substring(redo.Text.IndexOf(','), redo.Text.Length - redo.Text.IndexOf(',')));
            treeReDo.Nodes.Insert(0, redo);

            ReExpand();
        }

        public void ReDo()
        {
            var undo = treeReDo.Nodes[0];
            treeReDo.Nodes.RemoveAt(0);
            // Same renumbering in the other direction: the node takes the current undo count as
            // its number.
            undo.Text = string.Format(@"{0}{1}", treeUnDo.Nodes.Count, undo.Text.Substring(undo.Text.IndexOf(','), undo.Text.Length - undo.Text.IndexOf(',')));
            treeUnDo.Nodes.Insert(0, undo);

            ReExpand();
        }

        public void EraseAll()
        {
            treeUnDo.Nodes.Clear();
            treeReDo.Nodes.Clear();
        }

        public void EraseLastItem()
        {
            // Removes the newest undo node, so at least one must exist.
            treeUnDo.Nodes.RemoveAt(0);
        }

        public void EraseReDo()
        {
            treeReDo.Nodes.Clear();
        }

        private void btnUnDo_Click(object sender,
            EventArgs e)
        {
            _LogicEditor.Recorder_EditUnDo();
        }

        private void btnReDo_Click(object sender,
            EventArgs e)
        {
            _LogicEditor.Recorder_EditReDo();
        }

        private void btnExpand_Click(object sender,
            EventArgs e)
        {
            // If either tree's first node is open, both trees collapse. Otherwise both are
            // expanded.
            if ((treeUnDo.Nodes.Count > 0 && treeUnDo.Nodes[0].IsExpanded) ||
                (treeReDo.Nodes.Count > 0 && treeReDo.Nodes[0].IsExpanded))
            {
                treeUnDo.CollapseAll();
                treeReDo.CollapseAll();

                btnExpand.Text = @"Expand";
            }
            else
            {
                // Forces auto-expand for one ReExpand call, so the button still expands when the
                // checkbox is off. The setting is then restored from the checkbox.
                _AutoExpand = true;
                ReExpand();
                _AutoExpand = chkAutoExpand.Checked;

                btnExpand.Text = @"Collapse";
            }
        }

        private void chkAutoExpand_CheckedChanged(object sender,
            EventArgs e)
        {
            _AutoExpand = chkAutoExpand.Checked;
        }
    }
}
