namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Represents the Key that accessing for BrowserKeyInputEvent
    /// </summary>
    internal enum TVKey
    {
        /// <summary>
        /// Up
        /// </summary>
        Up = 1,

        /// <summary>
        /// Down
        /// </summary>
        Down = 2,

        /// <summary>
        /// Left
        /// </summary>
        Left = 3,

        /// <summary>
        /// Right
        /// </summary>
        Right = 4,

        /// <summary>
        /// Code 0
        /// </summary>
        Num_0 = 5,

        /// <summary>
        /// Code 1
        /// </summary>
        Num_1 = 6,

        /// <summary>
        /// Code 2
        /// </summary>
        Num_2 = 7,

        /// <summary>
        /// Code 3
        /// </summary>
        Num_3 = 8,

        /// <summary>
        /// Code 4
        /// </summary>
        Num_4 = 9,

        /// <summary>
        /// Code 5
        /// </summary>
        Num_5 = 10,

        /// <summary>
        /// Code 6
        /// </summary>
        Num_6 = 11,

        /// <summary>
        /// Code 7
        /// </summary>
        Num_7 = 12,

        /// <summary>
        /// Code 8
        /// </summary>
        Num_8 = 13,

        /// <summary>
        /// Code 9
        /// </summary>
        Num_9 = 14,

        /// <summary>
        /// Code 10
        /// </summary>
        Num_10 = 15,

        /// <summary>
        /// Code 11
        /// </summary>
        Num_11 = 16,

        /// <summary>
        /// Code 12
        /// </summary>
        Num_12 = 17,

        /// <summary>
        /// Enter
        /// </summary>
        Enter = 18,

        /// <summary>
        /// Back
        /// </summary>
        Back = 19,

        /// <summary>
        /// Data
        /// </summary>
        Data,

        /// <summary>
        /// Color Blue
        /// </summary>
        ColorBlue,

        /// <summary>
        /// Color Red
        /// </summary>
        ColorRed,

        /// <summary>
        /// Color Green
        /// </summary>
        ColorGreen,

        /// <summary>
        /// Color Yellow
        /// </summary>
        ColorYellow
    }
}
