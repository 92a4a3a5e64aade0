namespace NanoProject.UI
{
    /// <summary>
    /// Marks the ladder diagram editor among the logic editors.
    /// </summary>
    public interface ILadderDiagramLogicEditor
    {
    }
}
