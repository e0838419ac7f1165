using System;
using DORLATO.Utils.Log;

namespace DORLATO.Utils.Network
{
    /// <summary>
    /// Internal, so callers outside this assembly can only catch it as Exception. Every instance is
    /// logged when it is constructed.
    /// </summary>
    class NetworkManagerException : System.Exception
    {
        /* TAG */
        public const string TAG = "DORLATO.Utils.Network.NetworkManagerException";

        /* INNER TYPES */
        public enum NetworkManagerExceptionType
        {
            ROAMING = 0, // Roaming Detected
            ACTIVE_SYNC, // Should not happen if used well
            INVALID_CONNECTIVITY, // Should not happen if used well
            WIFI // In case "CheckHighSpeedDataConnectivity" but we still have wifi
        };

        /* MEMBERS */
        private NetworkManagerExceptionType _networkManagerExceptionType;

        /* CTOR */
        public NetworkManagerException(NetworkManagerExceptionType type)
            : base()
        {
            Logger.Verbose(TAG, "NetworkManagerException : " + type.ToString());
            _networkManagerExceptionType = type;
        }
    }
}
