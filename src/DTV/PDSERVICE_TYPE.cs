/*
 * Byte-backed service type codes with fixed, non-sequential values, so a raw byte casts straight
 * to a member; 255 is NONE.
 */
namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Type of broadcasting service.
    /// </summary>
    internal enum PDSERVICE_TYPE : byte
    {
        TV = 1,
        RADIO = 2,
        TEMP_TV = 161,
        TEMP_RADIO = 162,
        TEMP_DATA = 163,
        ENG = 164,
        PROM_TV = 165,
        PROM_RADIO = 166,
        PROM_DATA = 167,
        PRELIMINARY_STORE = 168,
        STORE_ONLY = 169,
        BOOKMARK = 170,
        DATA = 192,
        NONE = 255,
    }
}
