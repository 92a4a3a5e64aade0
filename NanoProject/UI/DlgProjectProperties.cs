/*
 * Shows a project's properties in a property grid for editing; call Setup with the project before
 * showing the dialog, and its one button closes it.
 */
using System;
using System.Resources;
using System.Windows.Forms;



namespace NanoProject.UI
{
    internal sealed partial class DlgProjectProperties : Form
    {
	    public DlgProjectProperties ()
        {
		    InitializeComponent ();
	    }

        public void Setup (IProject project)
        {
			ProjectProperties.SelectedObject = project;
		}

        // User clicked on the okay button
	    void button1_Click (object sender, EventArgs e)
        {
		    // Close the form.
		    Close ();
	    }
    }
}
