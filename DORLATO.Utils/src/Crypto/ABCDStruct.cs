namespace DORLATO.Utils.Crypto
{
    /// <summary>
    /// A simple structure...
    /// </summary>
    internal struct ABCDStruct
    {
        /// <summary>
        /// Four unsigned 32-bit words held as one hashing state record.
        /// </summary>
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
