using NanoProject.Blocks;

namespace NanoProject
{
   /// <summary>
   /// This is the table that hold all of the data item cross reference.  One item 
   /// for each data item in use.
   /// THIS CLASS IS NOT USED CURRENTLY
   /// </summary>
   internal class ProjectCrossReference
   {
      /// <summary>
      /// No member in the class reads this container; the constructor does not call
      /// InitializeComponent.
      /// </summary>
      private System.ComponentModel.IContainer components;

      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
      }

      public ProjectCrossReference()
      {
      }
   }
}
