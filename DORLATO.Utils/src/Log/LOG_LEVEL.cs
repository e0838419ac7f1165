namespace DORLATO.Utils.Log
{
    /// <summary>
    /// Defines the logging levels defined.
    /// </summary>
    #region Enumeratons
    public enum LOG_LEVEL
    {
        /// <summary>
        /// NONE mode disables logging.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Oficial writing mode. Disables all other logs.
        /// </summary>
        ERROR = 1,
        /// <summary>
        ///  Writes text that is marked as a WARNING.
        /// </summary>
        WARN = 2,
        /// <summary>
        /// Writes text that is marked as an INFORMATION.
        /// </summary>
        INFO = 3,
        /// <summary>
        /// Writes text that is marked as a DEBUG.
        /// </summary>
        DEBUG = 4,
        /// <summary>
        /// Writes text that is marked as VERBOSE.
        /// </summary>
        VERBOSE = 5,
    }
    #endregion
}
