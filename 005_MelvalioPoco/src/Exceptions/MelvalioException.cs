/*
 * Exception that carries a readable message, the cause, and optional HTTP error entries keyed by
 * name.
 */
using Melvalio.Poco.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Poco.Exceptions
{
    public class MelvalioException : Exception
    {
        public string HumanReadableMessage { get; set; }
        public Exception OriginalException { get; set; }

        public Dictionary<string, string> HttpErrorKeyVals { get; set; }

        /// <summary>
        /// Also hands both arguments to Exception, so Message and InnerException match them at
        /// construction.
        /// </summary>
        public MelvalioException(string humanReadableMessage, Exception originalException = null)
            : base(humanReadableMessage, originalException)
        {
            HumanReadableMessage = humanReadableMessage;
            OriginalException = originalException;
        }

        /// <summary>
        /// Replaces any earlier dictionary rather than merging, and returns this instance so the
        /// call can be chained onto a new exception in a throw.
        /// </summary>
        public MelvalioException AddHttpError(Dictionary<string, string> httpErrorKeys)
        {
            HttpErrorKeyVals = httpErrorKeys;

            return this;
        }

        /// <summary>
        /// Gives an empty list when no dictionary is set; otherwise it holds the values only, and
        /// the keys are dropped.
        /// </summary>
        public List<string> Errors => HttpErrorKeyVals?.Values.ToList() ?? new List<string>();
    }
}
