using System.Drawing;


namespace daldenia.PSXDTV.DTV
{	
	/// <summary>
	/// State of Image of ImageCacheData.
	/// </summary>
	internal enum ImageCacheState
	{
        /// <summary>
        /// no stream
        /// </summary>
		NotExists = 0,
        /// <summary>
        /// stream exists, but not loaded
        /// </summary>
        NotLoaded = 1,
        /// <summary>
        /// stream exists and loaded
        /// </summary>
        Loaded = 2,
	}
}
