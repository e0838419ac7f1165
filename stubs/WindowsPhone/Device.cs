// Stand-in for the Windows Phone device (its settings store, extended properties, network
// interface and SIM library), not the phone's code. The device's state comes from environment
// variables, so a run can play any phone; an unset one means what a phone without it reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Settings kept in a file of the application's isolated store, read back at first use.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static readonly Lazy<IsolatedStorageSettings> s_ApplicationSettings = new Lazy<IsolatedStorageSettings>(Read);
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return s_ApplicationSettings.Value; }
        }

        public object this[string key]
        {
            get { lock (m_Values) return m_Values[key]; }
            set { lock (m_Values) m_Values[key] = value; }
        }

        /// <summary>
        /// Writes the settings to the store: an XElement as it is, another value as its text.
        /// </summary>
        public void Save()
        {
            XElement settings;
            lock (m_Values)
            {
                settings = new XElement("settings", m_Values.Select(entry => new XElement("setting",
                    new XAttribute("key", entry.Key), new XAttribute("type", entry.Value.GetType().FullName),
                    entry.Value as XElement ?? (object)System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture))));
            }
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = store.OpenFile(FileName, FileMode.Create, FileAccess.Write))
            {
                settings.Save(stream);
            }
        }

        private static IsolatedStorageSettings Read()
        {
            IsolatedStorageSettings read = new IsolatedStorageSettings();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                    return read;
                using (Stream stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                {
                    foreach (XElement setting in XElement.Load(stream).Elements())
                    {
                        read.m_Values[(string)setting.Attribute("key")] = setting.HasElements ? setting.Elements().First()
                            : System.Convert.ChangeType(setting.Value, Type.GetType((string)setting.Attribute("type")), CultureInfo.InvariantCulture);
                    }
                }
            }
            return read;
        }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// The environment variable of that name (DeviceManufacturer, DeviceName, ...).
        /// </summary>
        public static object GetValue(string propertyName)
        {
            return Environment.GetEnvironmentVariable(propertyName);
        }
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    /// <summary>
    /// The phone's numbers.
    /// </summary>
    public enum NetworkInterfaceType
    {
        None = 0,
        Ethernet = 6,
        Wireless80211 = 71,
        MobileBroadbandGsm = 145,
        MobileBroadbandCdma = 146
    }

    public static class NetworkInterface
    {
        /// <summary>
        /// The environment variable NetworkInterfaceType, an enum name; None when unset.
        /// </summary>
        public static NetworkInterfaceType NetworkInterfaceType
        {
            get
            {
                return (NetworkInterfaceType)Enum.Parse(typeof(NetworkInterfaceType),
                    Environment.GetEnvironmentVariable("NetworkInterfaceType") ?? "None");
            }
        }
    }
}

namespace Microsoft.MobilePartner.Utilities.HybridUtility
{
    /// <summary>
    /// The SIM library's native part has nothing to prepare here.
    /// </summary>
    public static class Devices
    {
        public static void Initialize()
        {
        }
    }

    public static class Utility
    {
        public static void Initialize(string dll)
        {
        }
    }

    public class SIMFacade
    {
        /// <summary>
        /// The environment variable IMEI; null when unset.
        /// </summary>
        public string GetIMEI()
        {
            return Environment.GetEnvironmentVariable("IMEI");
        }

        /// <summary>
        /// The environment variable IMSI; null when unset.
        /// </summary>
        public string GetIMSI()
        {
            return Environment.GetEnvironmentVariable("IMSI");
        }
    }
}
