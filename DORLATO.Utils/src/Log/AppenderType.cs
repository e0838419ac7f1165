namespace DORLATO.Utils.Log
{
    /// <summary>
    /// Defines the types of the appenders that are supported by the logger.
    /// </summary>
    #region Enumeratons
    public enum AppenderType
    {
        /// <summary>
        /// The explicit values fix the numeric form of each appender kind.
        /// </summary>
        file = 0,

        console = 1,

    }
    #endregion
}
