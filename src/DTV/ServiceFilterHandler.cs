using System;

namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// Delegate function for IServiceData filtering.
    /// </summary>
    /// <param name="svc">The IServiceData to be checked whether it filtered or not.</param>
    /// <returns>True if iServiceData filtered, False otherwise.</returns>
    internal delegate bool ServiceFilterHandler(IServiceData svc);
}
