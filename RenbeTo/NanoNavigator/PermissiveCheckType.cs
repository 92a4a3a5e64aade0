namespace RenbeTo.NanoNavigator
{
    /// <summary>
    /// How much of the controller's state CheckConnectPermissives compares with the project:
    /// Normal checks the project identity as well as the hardware.
    /// </summary>
    internal enum PermissiveCheckType
    {
        Normal,
        FullProject,
        HardwareOnly
    }
}
