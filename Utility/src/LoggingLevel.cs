namespace Utility
{
    /// <summary>
    /// Indicates the level of a logging.
    /// </summary>
    public enum LoggingLevel
    {
        /// <summary>
        /// Indicates only the sever exceptions.
        /// </summary>        
        Fatal = 1,

        /// <summary>
        /// Values continue from Fatal = 1, so Errors is 2 and Debug is 6. Zero, the default of an
        /// unset field, names no level. Higher numbers mean more is logged.
        /// </summary>
        Errors,

        Warning,

        ImportantMessages,

        Information,

        /// <summary>
        /// Log Everything
        /// </summary>
        Debug,

        #region [ Other names used by the parts ]

        /// <summary>
        /// Errors and caught exceptions, logged as Errors.
        /// </summary>
        Error = Errors,
        ERROR = Errors,
        error = Errors,
        MajorError = Errors,
        Exception = Errors,
        ExceptionLog = Errors,
        ExceptionOccured = Errors,

        /// <summary>
        /// An error the program carries on after, logged as a Warning.
        /// </summary>
        Recoverable = Warning,

        /// <summary>
        /// Messages that are kept in production, logged as ImportantMessages.
        /// </summary>
        Production = ImportantMessages,

        /// <summary>
        /// Logged as Information.
        /// </summary>
        Info = Information,

        /// <summary>
        /// Logged as Debug.
        /// </summary>
        DEBUG = Debug,
        Verbose = Debug

        #endregion
    }
}
