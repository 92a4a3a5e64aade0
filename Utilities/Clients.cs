/*
 * Client types a product configuration can hold; Product maps a decrypted "Nano" entry to Nano and
 * otherwise leaves the default, None.
 */
namespace Utilities
{
    #region Client Enumerations
    public enum Clients
    { None, Nano}
    #endregion
}
