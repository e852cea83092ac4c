/*
 * Two enums whose member values are the lengths their names end with.
 */
namespace SNGenerator
{
    internal enum LicenseLength
    {
        SN16 = 16,
        SN20 = 20,
        SN24 = 24,
        SN28 = 28,
        SN32 = 32,
    }
    internal enum LicenseNumLength
    {
        SN4 = 4,
        SN8 = 8,
        SN12 = 12,
    }
}
