using System;
using System.Text;

namespace BraroVan
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception and its inner exceptions, one "Type: message" line each, followed by the
        /// outer stack trace.
        /// </summary>
        public static string ToReadableString(this Exception exception)
        {
            if (exception == null) return string.Empty;
            StringBuilder text = new StringBuilder();
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
            }
            if (exception.StackTrace != null)
            {
                text.Append(exception.StackTrace);
            }
            return text.ToString();
        }
    }
}
