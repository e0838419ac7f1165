/*
 * Supplies device identity strings, using fallback constants when a value is unavailable. IMEI and
 * IMSI come from a native SIM facade that the first such call sets up through a shared static
 * flag. Manufacturer, model, unique id and revision are read from DeviceExtendedProperties. Each
 * getter catches lookup failures, logs an error and returns the matching Default constant instead
 * of throwing, so callers can compare results against those constants to detect failure.
 */
using System;
using Microsoft.MobilePartner.Utilities.HybridUtility;
using Microsoft.Phone.InteropServices;
using DORLATO.Utils.Log;
using Microsoft.Phone.Info;

namespace DORLATO.Utils.Device
{
	public static class DeviceHelper
	{
		private const string TAG = "DORLATO.Utils.Device.DeviceHelper";
		
		/// <summary>
		/// These fallbacks are returned whenever a lookup throws or yields null or an empty string.
		/// </summary>
		public const string DefaultIMEI = "000000000000000";
		public const string DefaultIMSI = "UnknownIMSI";
		public const string DefaultManufacturer = "UnknownManufacturer";
		public const string DefaultModel = "UnknownModel";
		public const string DefaultUID = "UnknownUID";
		public const string DefaultRevision = "UnknownDeviceVersion";

		/// <summary>
		/// Assigned only inside InitializeHybridLibrary, and stays null if initialization throws.
		/// </summary>
		private static SIMFacade Sim;
		/// <summary>
		/// Guards the one-time lazy setup shared by GetIMEI and GetIMSI.
		/// </summary>
		private static bool HybridInitialized = false;
	
		private static void InitializeHybridLibrary()
		{
		    try
		    {
                // An exception here skips the rest of the try block, so Sim is created only if
                // both initialization calls succeed.
                Devices.Initialize();
                Utility.Initialize("DORLATO.Utils.HybridUtility.dll");
                Sim = new SIMFacade();
		    }
            catch
            {
                Logger.Warn(TAG, "Impossible to initialize the Hybrid/Native Utility. It's okay if you're running in the emulator as it doesnt support native libs so far.");
            }
            // This is set even after a failed attempt, so setup is not retried. Later calls then
            // dereference a null Sim inside their try block and return the default.
            HybridInitialized = true;
		}

        public static string GetIMEI()
        {
            if (!HybridInitialized)
                InitializeHybridLibrary();

            try
            {
                string imei = Sim.GetIMEI();
                // An empty IMEI is treated like a failure and falls through to the logged default.
                if (!String.IsNullOrEmpty(imei))
                    return imei;
            }
            catch (System.Exception)
            {
            }

            Logger.Error(TAG, "Impossible to retrieve the IMEI");
            return DefaultIMEI;
        }

        public static string GetIMSI()
        {
            if (!HybridInitialized)
                InitializeHybridLibrary();

            try
            {
                string imsi = Sim.GetIMSI();
                if (!String.IsNullOrEmpty(imsi))
                    return imsi;
            }
            catch
            {
            }
            Logger.Error(TAG, "Impossible to retrieve the IMSI");
            return DefaultIMSI;
        }
		 
		public static string GetManufacturer()
		{
            try
            {
                // A null property value passes the cast and falls through to the default. A value
                // of another type makes the cast throw, which the catch absorbs.
                string manufacturer = (string)Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceManufacturer");
                if (!String.IsNullOrEmpty(manufacturer))
                    return manufacturer;
            }
            catch (System.Exception)
            {
            }
            Logger.Error(TAG, "Impossible to retrieve the DeviceManufacturer");
            return DefaultManufacturer;
		}
        
		public static string GetModel()
		{
            try
            {
                string name = (string)Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceName");
                if (!String.IsNullOrEmpty(name))
                    return name;
            }
            catch (System.Exception)
            {
            }
            Logger.Error(TAG, "Impossible to retrieve the DeviceName");
            return DefaultModel;
		}
        
		public static string GetUniqueID()
		{
            try
            {
                string id = (string)Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceUniqueId");
                if (!String.IsNullOrEmpty(id))
                    return id;
            }
            catch (Exception)
            {
            }
            Logger.Error(TAG, "Impossible to retrieve the DeviceUniqueId. Missing capability ID_CAP_IDENTITY_DEVICE ?");
		    return DefaultUID;
		}

        public static string GetRevision()
		{
			try {
                // Each part falls back on its own. For example, hardware "1.0" with no firmware
                // value gives "H:1.0 S:UnknownDeviceVersion".
                string rev = (string)Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceHardwareVersion");
                string versionSoft = (string)Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceFirmwareVersion");
                
				rev = String.IsNullOrEmpty(rev)?DefaultRevision:rev;
                versionSoft = String.IsNullOrEmpty(versionSoft) ? DefaultRevision : versionSoft;
                return String.Format("H:{0} S:{1}", rev, versionSoft);
			} catch (System.Exception ex) {
                // Only this path returns the bare DefaultRevision without the "H: S:" format.
                Logger.Error(TAG, "Impossible to retrieve the DeviceHardwareVersion/DeviceFirmwareVersion. Exception " + ex.Message);
                return DefaultRevision;
			}
		}
	}
}
