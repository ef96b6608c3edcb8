/*
 * Defines licence check outcomes and a static string-to-integer lookup.
 */
using System.Collections.Generic;

namespace welraVio
{
    internal enum LicenceStatus
    {
        Valid,
        LicenceInvalid,
        BadApiKey,
        InvalidProduct,
        LicenceExpired,
        LicenceRevoked,
        NoContact
    }

    internal sealed class LicenceTable
    {
        /// <summary>
        /// Never initialised here, so it holds null until assigned.
        /// </summary>
        internal static Dictionary<string, int> Entries;
    }
}
