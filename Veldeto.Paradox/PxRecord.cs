/*
 * A record's field values, in header field order, as plain objects.
 */
using System.Collections.Generic;

namespace Veldeto.Paradox
{
    class PxRecord : List<object>
    {
    }
}
