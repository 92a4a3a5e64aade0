/*
 * Base for serializable commands that carry one typed parameter, given through the constructor or
 * the Parameter property; each subclass implements Execute, which returns a bool.
 */
using System;

namespace Utilities
{
    #region Generic Command Objects
    [Serializable]
    public abstract class NavigatorCommand<T> : ICommand
    {
        private T _Parameter;

        public abstract bool Execute();
        public T Parameter
        {
            get { return _Parameter; }
            set { _Parameter = value; }
        }
        public NavigatorCommand() { }

        public NavigatorCommand(T parameter)
        {
            Parameter = parameter;
        }
    }
    #endregion
}
