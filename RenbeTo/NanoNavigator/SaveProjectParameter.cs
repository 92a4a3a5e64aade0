namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of SaveProjectCommand, which saves the open project; it carries no values.
    /// </summary>
    internal class SaveProjectParameter : NanoParameter
    {
        public SaveProjectParameter() { }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
