using NanoProject;

namespace CysaTor
{
    /// <summary>
    /// The compiler service interface: compiles a project into the controller's binary image
    /// and uncompiles an image back into a project.
    /// </summary>
    public interface ICompilerService
    {
        /// <summary>
        /// The messages of the compiles and uploads made through this service
        /// </summary>
        CompileMessageTable Messages { get; }

        /// <summary>
        /// Compiles (verifies) a project with the highest binary schema
        /// </summary>
        bool CompileProject(IProject project);

        /// <summary>
        /// Compiles (verifies) a project for the given binary schema
        /// </summary>
        bool CompileProject(IProject project, byte binarySchema);

        /// <summary>
        /// Compiles a project for the given binary schema and hands back its image
        /// </summary>
        bool CompileProject(IProject project, byte binarySchema, out CompileBuffer compileBuffer);

        /// <summary>
        /// Rebuilds a project from an uploaded image
        /// </summary>
        bool UncompileProject(IProject project, CompileBuffer compileBuffer, bool isNewProject);

        /// <summary>
        /// Finds the section starts of an image read back from a file or a controller
        /// </summary>
        bool ParseAndSetSectionStarts(IProject project, CompileBuffer compileBuffer);

        /// <summary>
        /// The image token of a data item type
        /// </summary>
        byte GetTokenForType(DITypes diType);

        /// <summary>
        /// The image index of a data item of the given type and logical index
        /// </summary>
        byte GetTypeIndex(DITypes diType, int logicalIndex);
    }
}
