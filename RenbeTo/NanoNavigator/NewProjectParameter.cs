namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// Parameter of NewProjectCommand: the configuration XML the project is created from; empty
    /// when the user picks the configuration in the configurator.
    /// </summary>
    internal class NewProjectParameter : NanoParameter
    {
        public string XmlConfig = string.Empty;

        public NewProjectParameter() { }

        public override void Parse(string paramStr)
        {
            XmlConfig = ParseXmlConfig(paramStr);
        }
        public override string ToString()
        {
            return string.Format("<XmlConfig>{0}</XmlConfig>", XmlConfig);
        }
    }
}
