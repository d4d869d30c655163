using System;

namespace daldenia.PSXDTV.PushInfo
{
    /// <summary>
    /// Handler for update event of PushInfo.
    /// </summary>
    /// <param name="sender">Object that update notify.</param>
    /// <param name="args">Argument object for push info.</param>
    internal delegate void PushInfoUpdateHandler(object sender, PushInfoUpdateArgs args);
}
