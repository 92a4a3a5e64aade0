namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of SaveProjectAsCommand, which saves the open project under a name the user picks; it carries no values.
    /// </summary>
    internal class SaveProjectAsParameter : NanoParameter
    {
        public SaveProjectAsParameter() { }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
