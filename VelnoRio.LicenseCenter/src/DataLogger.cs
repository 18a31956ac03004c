/*
 * Holds one data logger's serial number with the licenses that belong to it; Manager builds these
 * by grouping licenses on their data logger name.
 */
using System;
using System.Collections.Generic;

namespace VelnoRio.LicenseCenter
{
    public class DataLogger
    {
        #region Local Variables

        private String sNumber;
        private List<License> licenses;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with an empty list, so Licenses is non-null until the setter replaces it.
        /// </summary>
        public DataLogger(String sNumber)
        {
            this.sNumber = sNumber;
            this.licenses = new List<License>();
        }

        #endregion

        #region Properties

        public String SerialNumber
        {
            get { return this.sNumber; }
            set { this.sNumber = value; }
        }

        public List<License> Licenses
        {
            get { return this.licenses; }
            set { this.licenses = value; }
        }

        #endregion
    }
}
