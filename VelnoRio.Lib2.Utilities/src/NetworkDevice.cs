using System;
using System.Net;

namespace VelnoRio.Lib2.Utilities
{
    public class NetworkDevice
    {
        //---------------------------------------------------------------------
        #region MEMBERS
        //---------------------------------------------------------------------
        private IPAddress address;
        /// <summary>
        /// Unlike the other strings, caption starts as null; ShortName treats null and empty alike.
        /// </summary>
        private string caption;
        private string settingId = string.Empty;
        private string macAddress = string.Empty;
        private string name = string.Empty;
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------


        //---------------------------------------------------------------------
        #region CTOR
        //---------------------------------------------------------------------
        public NetworkDevice()
        {
            //Lo inizializzo all'IP Zero
            address = IPAddress.Parse("0.0.0.0");
        }
        //Costruttore per i device WITS
        public NetworkDevice(object sid, object capt, object mac, object ip) : this()
        {
            // Each argument is cast directly, so a non-null value of another type throws
            // InvalidCastException; null leaves the field at its default.
            if (sid != null) settingId = (string)sid;
            if (capt != null) caption = (string)capt;
            if (mac != null) macAddress = (string)mac;
            if (ip != null)
            {
                // ip must be a string array; only its first entry is parsed, IPAddress.Parse
                // throws FormatException on text that is not an address, and an empty array keeps
                // 0.0.0.0.
                string[] ar = (string[])ip;
                if (ar.Length > 0)
                {
                    address = IPAddress.Parse(ar[0]);
                }
            }
        }
        /// <summary>
        /// Unlike the object-typed constructor, these arguments are stored as given, nulls
        /// included.
        /// </summary>
        public NetworkDevice(string id, string desc, string name, string mac, IPAddress[] ip)
            : this()
        {
            settingId = id;
            caption = desc;
            this.name = name;
            macAddress = mac;
            if (ip != null && ip.Length > 0)
            {
                address = ip[0];
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        #region PROPERTIES
        //---------------------------------------------------------------------
        public string SettingId
        {
            get { return settingId; }
            set { settingId = value; }
        }
        public IPAddress Address
        {
            get { return address; }
            set { address = value; }
        }
        public string MacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Ritorna il nome abbreviato contenente il nome della nic e la caption
        /// </summary>
        public string ShortName
        {
            get
            {
                // Example: Name "eth0" with Caption "Wired" gives "eth0 - Wired"; with an empty
                // Caption it gives "eth0".
                if (string.IsNullOrEmpty(Caption))
                    return Name;
                return Name + " - " + Caption;
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        #region METHODS
        //---------------------------------------------------------------------
        /// <summary>
        /// To String method override
        /// </summary>
        public override string ToString()
        {
            // Fields are joined with " - " in a fixed order; null strings add nothing to the
            // concatenation.
            return Address.ToString () + " - " + SettingId + " - " + Name + " - " + Caption + " - " + MacAddress;
        }
        //---------------------------------------------------------------------
        public static NetworkDevice GetEmptyAnyDevice(string description)
        {
            NetworkDevice dev = new NetworkDevice();
            dev.Address = System.Net.IPAddress.Any;
            dev.name = description;
            dev.Caption = string.Empty;
            dev.MacAddress = string.Empty;
            dev.SettingId = NetworkDeviceManager.AnyDeviceID;
            return dev;
        }
        #endregion
    }
}
