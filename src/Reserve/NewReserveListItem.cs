namespace daldenia.PSXDTV.Reserve
{
    /// <summary>
    /// The new reserve list item.
    /// </summary>
    internal class NewReserveListItem
    {
    }
}
