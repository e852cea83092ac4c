/*
 * Delegate types; Secure.Algorithm calls a ShowLTRegistrera when the license check fails.
 */
namespace DALVEZA {
    public delegate void ElevateandExit();
    public delegate bool ShowLTRegistrera();
}
