/*
 * Exposes compilation, uncompilation and section parsing as a service by creating a fresh Compiler
 * for each call and disposing of it once the call returns. Every Compiler gets the injected
 * project service and the one Messages table created with this service, so messages from
 * successive calls collect in the same table. The two token lookups skip Compiler and read Cmplr's
 * static tables directly.
 */
using NanoProject;

namespace CysaTor
{
    public class CompilerService : ICompilerService
    {
        /// <summary>
        /// Filled in through the ServiceDependency attribute rather than the constructor, and
        /// passed unchanged into every Compiler created here.
        /// </summary>
        [Utilities.ServiceDependency]
        public IProjectService ProjectService { get; set; }

        /// <summary>
        /// Created once in the constructor and shared by every call, so it is not reset between
        /// compiles.
        /// </summary>
        public CompileMessageTable Messages { get; private set; }

        public CompilerService()
        {
            Messages = new CompileMessageTable();
        }

        #region ICompilerService Members

        public bool CompileProject(IProject project)
        {
            Compiler compiler = new Compiler(ProjectService, Messages);
            bool result = compiler.CompileProject(project);
            compiler.Dispose();
            return result;
        }

        public bool CompileProject(IProject project, byte binarySchema)
        {
            Compiler compiler = new Compiler(ProjectService, Messages);
            bool result = compiler.CompileProject(project, binarySchema);
            compiler.Dispose();
            return result;
        }

        public bool CompileProject(IProject project, byte binarySchema, out CompileBuffer compileBuffer)
        {
            Compiler compiler = new Compiler(ProjectService, Messages);
            bool result = compiler.CompileProject(project, binarySchema, out compileBuffer);
            compiler.Dispose();
            return result;
        }

        public bool UncompileProject(IProject project, CompileBuffer compileBuffer, bool isNewProject)
        {
            Compiler compiler = new Compiler(ProjectService, Messages);
            bool result = compiler.UnCompileProject(project, compileBuffer, isNewProject);
            compiler.Dispose();
            return result;
        }

        public bool ParseAndSetSectionStarts(IProject project, CompileBuffer compileBuffer)
        {
            Compiler compiler = new Compiler(ProjectService, Messages);
            bool result = compiler.ParseAndSetSectionStarts(project, compileBuffer);
            compiler.Dispose();
            return result;
        }

        public byte GetTokenForType(DITypes diType)
        {
            return CysaTor.Cmplr.DiTypeToToken[diType];
        }

        public byte GetTypeIndex(DITypes diType, int logicalIndex)
        {
            return Cmplr.GetTypeIndex(diType, logicalIndex);
        }

        #endregion
    }
}
