/*
 * Supplies the current UTC time as a DateTime.
 */
using System;

namespace DRARITEC.Purchasing
{
    public interface ITimeProvider
    {
        DateTime GetUtcNow();
    }
}
