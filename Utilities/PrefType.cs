/*
 * Distinguishes user-level settings from project-level settings with two enum values.
 */
using System.Windows.Forms;


namespace Utilities
{
    public enum PrefType
    {
        User,
        Project
    }
}
