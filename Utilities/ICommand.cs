/*
 * Declares a command contract: one Execute method returning a bool.
 */
namespace Utilities
{
    public interface ICommand
    {

        bool Execute();

    }
}
