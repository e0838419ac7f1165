/*
 * Checks the network and device helpers against values placed in process environment variables,
 * and clears those variables in finally blocks so that a failing assertion leaves nothing set. The
 * class belongs to the "Phone" collection, so it runs one after another with the other classes
 * that share these variables and the PhoneFixture.
 */
using System;
using DORLATO.Utils.Device;
using DORLATO.Utils.Network;
using Xunit;

namespace DORLATO.Tests
{
    /// <summary>
    /// The stand-in phone reads its state from environment variables.
    /// </summary>
    [Collection("Phone")]
    public class DeviceTests
    {
        /// <summary>
        /// Setting null removes the variable, which the tests use to play an absent interface or an
        /// unknown device value.
        /// </summary>
        private static void Play(string variable, string value)
        {
            Environment.SetEnvironmentVariable(variable, value);
        }

        [Fact]
        public void NetworkManagerPassesTheConnectedInterfaces()
        {
            try
            {
                // Each of the three interface types passes the plain check. After the loop the
                // variable still holds MobileBroadbandGsm, which also passes the high-speed check.
                foreach (string type in new[] { "Ethernet", "Wireless80211", "MobileBroadbandGsm" })
                {
                    Play("NetworkInterfaceType", type);
                    NetworkManager.CheckDataConnectivity();
                }
                NetworkManager.CheckHighSpeedDataConnectivity();

                // Wireless80211 passes the plain check in the loop but is refused by the
                // high-speed one.
                Play("NetworkInterfaceType", "Wireless80211");
                Assert.Throws<NetworkManagerException>(() => NetworkManager.CheckHighSpeedDataConnectivity());
                // With no interface type at all, even the plain check throws.
                Play("NetworkInterfaceType", null);
                Assert.Throws<NetworkManagerException>(() => NetworkManager.CheckDataConnectivity());
            }
            finally
            {
                Play("NetworkInterfaceType", null);
            }
        }

        [Fact]
        public void DeviceHelperReadsThePhoneOrGivesTheDefaults()
        {
            string[] variables = { "IMEI", "IMSI", "DeviceManufacturer", "DeviceName", "DeviceUniqueId", "DeviceHardwareVersion", "DeviceFirmwareVersion" };
            // IMSI is saved and restored because PhoneFixture sets it for the collection, and
            // LoggerTests picks its log files by a name that begins with it.
            string imsi = Environment.GetEnvironmentVariable("IMSI");
            try
            {
                foreach (string variable in variables)
                    Play(variable, variable + "-value");
                Assert.Equal("IMEI-value", DeviceHelper.GetIMEI());
                Assert.Equal("IMSI-value", DeviceHelper.GetIMSI());
                Assert.Equal("DeviceManufacturer-value", DeviceHelper.GetManufacturer());
                // The model comes from the DeviceName variable.
                Assert.Equal("DeviceName-value", DeviceHelper.GetModel());
                Assert.Equal("DeviceUniqueId-value", DeviceHelper.GetUniqueID());
                Assert.Equal("H:DeviceHardwareVersion-value S:DeviceFirmwareVersion-value", DeviceHelper.GetRevision());

                foreach (string variable in variables)
                    Play(variable, null);
                // Only the hardware part is set, so each half of the revision falls back on its
                // own: the result is "H:hw S:" plus the default revision.
                Play("DeviceHardwareVersion", "hw");
                Assert.Equal(DeviceHelper.DefaultIMEI, DeviceHelper.GetIMEI());
                Assert.Equal(DeviceHelper.DefaultIMSI, DeviceHelper.GetIMSI());
                Assert.Equal(DeviceHelper.DefaultManufacturer, DeviceHelper.GetManufacturer());
                Assert.Equal(DeviceHelper.DefaultModel, DeviceHelper.GetModel());
                Assert.Equal(DeviceHelper.DefaultUID, DeviceHelper.GetUniqueID());
                Assert.Equal("H:hw S:" + DeviceHelper.DefaultRevision, DeviceHelper.GetRevision());
            }
            finally
            {
                foreach (string variable in variables)
                    Play(variable, null);
                Play("IMSI", imsi);
            }
        }
    }
}
