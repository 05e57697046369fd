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
        Debug
    }
}
