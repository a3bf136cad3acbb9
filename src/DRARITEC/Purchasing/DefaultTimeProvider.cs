using System;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// The device clock in UTC.
    /// </summary>
    public class DefaultTimeProvider : ITimeProvider
    {
        public DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
