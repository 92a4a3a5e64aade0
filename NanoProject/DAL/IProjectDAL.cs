using System.Collections.Generic;
using System.Data;

namespace NanoProject.DAL
{
   /// <summary>
   /// DAL type enumeration
   /// </summary>
   public enum DALTypes : int
   {
      /// <summary>
      /// XML is 0, so a DALTypes value left at its default picks XML storage.
      /// </summary>
      XML = 0,
      /// <summary>
      /// The remaining values name other storage targets. Configuration is the one that goes with
      /// LoadConfigurations and ConfigurationDS.
      /// </summary>
      TnDLive = 1,
      TnDStudio = 2,
      Configuration = 3,
   }

   /// <summary>
   /// Project Data Interface
   /// </summary>
   public interface IProjectDAL
   {
      /// <summary>
      /// Load a project
      /// </summary>
      void Load(string Name);

      /// <summary>
      /// Save a project
      /// </summary>
      void Save(string Name);

      /// <summary>
      /// Delete a project
      /// </summary>
      void Delete(string Name);

      /// <summary>
      /// The project DataSet
      /// </summary>
      ProjectDataSet ProjectDS { get; set; }

      /// <summary>
      /// Load configuration properties
      /// </summary>
      /// <param name="Name"></param>
      void LoadConfigurations(string Name);

      /// <summary>
      /// The configuration DataSet
      /// </summary>
      ConfigurationDataSet ConfigurationDS { get; }

      /// <summary>
      /// Property to return if there are data errors
      /// </summary>
      bool Errors { get;}

      /// <summary>
      /// Returns the list of errors
      /// </summary>
      List<string> ErrorList { get;} 
   }
}
