/*
 * Formats an exception and its chain of inner exceptions into multi-line text, either as labelled
 * details or as bare type, message and stack trace; a null exception yields an empty string.
 */
using System;
using System.Text;

namespace BackupAgent.Logging
{
    static class LogHelper
    {
        public static string RenderExceptionDetails(Exception exception)
        {
            StringBuilder sb = new StringBuilder();

            if (exception != null)
            {
                sb
                   .AppendFormat("Error type: {0}", exception.GetType())
                   .AppendLine()
                   .AppendFormat("Error message: {0}", exception.Message)
                   .AppendLine()
                   .Append("Stack trace:")
                   .AppendLine()
                   .Append(exception.StackTrace);

                // Recurses into the inner exception under an "Inner Exception:" header, so a chain
                // of three exceptions renders three labelled blocks.
                if (exception.InnerException != null)
                {
                    sb.AppendLine().Append("Inner Exception:").AppendLine();
                    sb.AppendLine(LogHelper.RenderExceptionDetails(exception.InnerException));
                }
            }

            return sb.ToString();
        }

        public static string RenderStackTrace(Exception exception)
        {
            StringBuilder sb = new StringBuilder();

            if (exception != null)
            {
                sb.AppendLine(exception.GetType().ToString());
                sb.AppendLine(exception.Message);
                sb.AppendLine(exception.StackTrace);

                // Inner exceptions follow directly with no header, each as type, message and stack
                // lines.
                if (exception.InnerException != null)
                {
                    sb.AppendLine(RenderStackTrace(exception.InnerException));
                }
            }

            return sb.ToString();
        }
    }
}
