using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NanoBaseComm
{
	namespace UI
	{
		/// <summary>
		/// Allows for various update tasks, such as updating the
		/// firmware on a connected nanoLC device, or clearing an
		/// existing project.
		/// </summary>
		internal partial class DlgNanoUtilities : Form
		{
		
			/// <summary>
			/// Returns the action the user selected to perform.
			/// </summary>
			public NanoUtilAction SelectedAction
			{
				// Stays None unless Update Firmware is confirmed or Clear Project is pressed.
				// Closing by the title bar also leaves None.
				get
				{
					return _SelectedAction;
				}
			}

			private NanoUtilAction _SelectedAction;
		
			// Default constructor
			public DlgNanoUtilities()
			{
		
				// This call is required by the Windows Form Designer.
				InitializeComponent();
		
				// Initialize form fields
				_SelectedAction = NanoUtilAction.None;
		
			}
		
			/// <summary>
			/// Action for the Update Firmware button.
			/// </summary>
			/// <remarks>
			/// Updating the firmware must only be done when the user has
			/// been instructed to do so by Technical Support.</remarks>
			private void btnUpdateFirmware_Click(System.Object sender, System.EventArgs e)
			{
		
				// Firmware is chosen only after OK on this warning. Cancel keeps the dialog open
				// and the action unchanged.
				DialogResult result = MessageBox.Show(Resources.Resources.nanoLC_UpdateFirmware, Resources.Resources.MsgBox_UpdateFirmware, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				
				if (result == DialogResult.OK)
				{
					_SelectedAction = NanoUtilAction.UpdateFirmware;
					this.Close();
				}
		
			}
		
			/// <summary>
			/// Action for the Clear Project button.
			/// </summary>
			private void btnClearProject_Click(object sender, System.EventArgs e)
			{
		
				// No confirmation is asked here. The caller reads SelectedAction after the dialog
				// closes and acts on it.
				_SelectedAction = NanoUtilAction.ClearProject;
				this.Close();
		
			}
		
			/// <summary>
			/// Action for the Exit button.
			/// </summary>
			private void btnExit_Click(object sender, System.EventArgs e)
			{
		
				_SelectedAction = NanoUtilAction.None;
				this.Close();
		
			}
		}
	
		internal partial class DlgNanoUtilities
		{
			/// <summary>
			/// List of actions that the user can perform from this screen.
			/// </summary>
			public enum NanoUtilAction
			{
				/// <summary>
				/// None is the enum's default value and means no action should be taken.
				/// </summary>
				None,
				UpdateFirmware,
				ClearProject
			}

#region Windows Form Designer generated code

			private IContainer components;
			private Button btnUpdateFirmware;
			private Button btnClearProject;
			private Button btnExit;

			protected override void Dispose(bool disposing)
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			private void InitializeComponent()
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgNanoUtilities));
				this.btnUpdateFirmware = new Button();
				this.btnClearProject = new Button();
				this.btnExit = new Button();
				this.SuspendLayout();
				//
				// btnUpdateFirmware
				//
				this.btnUpdateFirmware.AccessibleDescription = null;
				this.btnUpdateFirmware.AccessibleName = null;
				resources.ApplyResources(this.btnUpdateFirmware, "btnUpdateFirmware");
				this.btnUpdateFirmware.BackgroundImage = null;
				this.btnUpdateFirmware.Name = "btnUpdateFirmware";
				this.btnUpdateFirmware.UseVisualStyleBackColor = true;
				this.btnUpdateFirmware.Click += new System.EventHandler(this.btnUpdateFirmware_Click);
				//
				// btnClearProject
				//
				this.btnClearProject.AccessibleDescription = null;
				this.btnClearProject.AccessibleName = null;
				resources.ApplyResources(this.btnClearProject, "btnClearProject");
				this.btnClearProject.BackgroundImage = null;
				this.btnClearProject.Name = "btnClearProject";
				this.btnClearProject.UseVisualStyleBackColor = true;
				this.btnClearProject.Click += new System.EventHandler(this.btnClearProject_Click);
				//
				// btnExit
				//
				this.btnExit.AccessibleDescription = null;
				this.btnExit.AccessibleName = null;
				resources.ApplyResources(this.btnExit, "btnExit");
				this.btnExit.BackgroundImage = null;
				this.btnExit.Name = "btnExit";
				this.btnExit.UseVisualStyleBackColor = true;
				this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
				//
				// DlgNanoUtilities
				//
				this.AccessibleDescription = null;
				this.AccessibleName = null;
				resources.ApplyResources(this, "$this");
				this.AutoScaleMode = AutoScaleMode.Font;
				this.BackgroundImage = null;
				this.Controls.Add(this.btnExit);
				this.Controls.Add(this.btnClearProject);
				this.Controls.Add(this.btnUpdateFirmware);
				this.Font = null;
				this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				this.Icon = null;
				this.Name = "DlgNanoUtilities";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.ResumeLayout(false);
			}

#endregion
		} // End of Class DlgNanoUtilities
		
	}
	
} // End of Namespace
