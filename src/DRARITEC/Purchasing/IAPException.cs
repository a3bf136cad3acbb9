using System;

namespace DRARITEC.Purchasing
{
    /// <summary>
    /// Тип ошибок, выбрасываемых при типичных проблемах работы с покупкой продуктов
    /// </summary>
    public class IAPException : Exception
    {
        /// <summary>
        /// Raised when calls come in the wrong order, such as a purchase before init or a second
        /// one while the first is running.
        /// </summary>
        public IAPException()
        {
        }

        public IAPException(string message) : base(message)
        {
        }

        public IAPException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
