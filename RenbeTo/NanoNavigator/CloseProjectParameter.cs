namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of CloseProjectCommand, which closes the open project; it carries no values.
    /// </summary>
    internal class CloseProjectParameter : NanoParameter
    {
        public CloseProjectParameter() { }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
