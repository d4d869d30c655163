/*
 * Offers Dvd, Bd, or Both; Both has no counterpart in DiscType.
 */
namespace daldenia.PSXDTV.Record.Burning
{
    internal enum DiscBarType
    {
        Dvd,
        Bd,
        Both
    }
}
