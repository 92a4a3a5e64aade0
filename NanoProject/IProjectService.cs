using NanoProject.DAL;

namespace NanoProject
{
    /// <summary>
    /// The project service interface that declares the
    /// services available for project creation.
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Create a new project
        /// </summary>
        /// <param name="creationMode">The desired mode of creation</param>
        /// <returns></returns>
        IProject CreateProject(CreationMode creationMode);

        /// <summary>
        /// Creates a new flowchart
        /// </summary>
        /// <param name="name">The name to be assigned to the new flowchart</param>
        /// <param name="type">The type of flowchart to adde</param>
        /// <param name="project">The project</param>
        /// <returns>A flowchart</returns>
        FlowChart CreateFlowChart(string name, ChartTypes type, IProject project);



    }
}
