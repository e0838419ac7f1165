using Microsoft.Phone.Net.NetworkInformation;
using DORLATO.Utils.Log;

namespace DORLATO.Utils.Network
{
    /** 
     * Replaces the CheckDataConnectivity() methode that is now deprecated <br/>
     * This class will try to determine if we can use the network or not. It will throw an NetworkManagerException if something goes wrong. <br/>
     */
    public static class NetworkManager
    {
        public const string TAG = "DORLATO.Utils.Network.NetworkManager";

        public static void CheckHighSpeedDataConnectivity()
        {
            // The interface type is read once and passed down, so every check below sees the same
            // value.
            CheckHighSpeedDataConnectivity(
                Microsoft.Phone.Net.NetworkInformation.NetworkInterface.NetworkInterfaceType);
        }

        public static void CheckDataConnectivity()
        {
            CheckDataConnectivity(
                Microsoft.Phone.Net.NetworkInformation.NetworkInterface.NetworkInterfaceType);
        }

        private static void CheckDataConnectivity(NetworkInterfaceType nit)
        {
            // Ethernet is accepted before the roaming check, so it passes even when roaming would
            // be reported.
            if (IsActiveSyncConnected(nit))
            {
                Logger.Verbose(TAG + ".CheckDataConnectivity()", "ActiveSync Connected");
                return;
            }
            // Roaming is checked before Wi-Fi and cellular, so a roaming report rejects both.
            if (IsRoaming())
            {
                Logger.Verbose(TAG + ".CheckDataConnectivity()", "Roaming Detected");
                throw new NetworkManagerException(NetworkManagerException.NetworkManagerExceptionType.ROAMING);
            }
            if (IsWiFiOpenConnected(nit))
            {
                Logger.Verbose(TAG + ".CheckDataConnectivity()", "WiFi Open Connected");
                return;
            }
            if (IsMobileGSMConnected(nit))
            {
                Logger.Verbose(TAG + ".CheckDataConnectivity()", "HighSpeed Cellular Connected (UMTS / HSDPA)");
                return;
            }
            Logger.Verbose(TAG + ".CheckDataConnectivity()", "Invalid connectivity");
            throw new NetworkManagerException(NetworkManagerException.NetworkManagerExceptionType.INVALID_CONNECTIVITY);
        }

        private static void CheckHighSpeedDataConnectivity(NetworkInterfaceType nit)
        {
            // Only the cellular case passes here. Wi-Fi and Ethernet both throw
            // INVALID_CONNECTIVITY.
            if (IsMobileGSMConnected(nit))
            {
                Logger.Verbose(TAG + ".CheckHighSpeedDataConnectivity()", "HighSpeed Cellular Connected (UMTS / HSDPA)");
                return;
            }
            Logger.Verbose(TAG + ".CheckHighSpeedDataConnectivity()", "Invalid connectivity");
            throw new NetworkManagerException(NetworkManagerException.NetworkManagerExceptionType.INVALID_CONNECTIVITY);
        }

        // In app limitation  : "Always return false"
        public static bool OnPrivateNetwork
        {
            get { return false; }
        }

        // The user is having an ActiveSync plugged to the phone
        public static bool IsActiveSyncConnected()
        {
            return IsActiveSyncConnected(Microsoft.Phone.Net.NetworkInformation.NetworkInterface.NetworkInterfaceType);
        }

        // The user is connected to WiFi Network
        public static bool IsWiFiOpenConnected()
        {
            return IsWiFiOpenConnected(Microsoft.Phone.Net.NetworkInformation.NetworkInterface.NetworkInterfaceType);
        }

        // The user is using mobile data (3G / UMTS / HSDPA / WCDMA)
        public static bool IsMobileGSMConnected()
        {
            return IsMobileGSMConnected(Microsoft.Phone.Net.NetworkInformation.NetworkInterface.NetworkInterfaceType);
        }

        private static bool IsActiveSyncConnected(NetworkInterfaceType nit)
        {
            return (nit == NetworkInterfaceType.Ethernet);
        }

        private static bool IsWiFiOpenConnected(NetworkInterfaceType nit)
        {
            return (nit == NetworkInterfaceType.Wireless80211) && IsServerReachable("http://connectivity-test.example/4o.zzz");
        }

        private static bool IsMobileGSMConnected(NetworkInterfaceType nit)
        {
            // Only GSM mobile broadband counts as connected. All other types, CDMA among them,
            // return false.
            return (nit == NetworkInterfaceType.MobileBroadbandGsm);
        }

        private static bool IsServerReachable(string testUrl)
        {
            return true;
        }

        /// <summary>
        /// Returns if the device is currently roaming.<br/>
        /// Currently not supported anymore.
        /// </summary>
        public static bool IsRoaming()
        {
            return false;
        }

        public enum CellularSystem
        {
            NONE = 0,
            GPRS,
            EDGE,
            UMTS,
            HSDPA
        };

    }
}
