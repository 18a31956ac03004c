/*
 * Holds proxy settings, a wait period in days and the last read error, and loads and saves them
 * through the XML file whose path PathHelper.Path supplies. Read and Write pass this instance and
 * that path to ComplexSettings. Read reports failure through its return value and the Error
 * property instead of throwing, while Write lets exceptions reach the caller. WebServiceProxy
 * builds a new WebProxy from the stored fields on each get, so changes to the proxy properties
 * show up the next time it is read.
 */
using System;

namespace VelnoRio.SupportCenter.Communication
{
    using System;
    using System.Net;

    using Vallerio.AppSettings;



    public class CommunicationSettings
    {
        bool useProxi = false;
        string proxyAddress = string.Empty;
        int proxyPort = 0;
        string proxyUser = string.Empty;
        string proxyPassword = string.Empty;
        string proxyDomain = string.Empty;
        string error = null;
        /// <summary>
        /// These initial values stay in place when Read finds no settings file, so without a saved
        /// file there is no proxy and a wait of 2 days.
        /// </summary>
        int daysToWait = 2;

        public CommunicationSettings()
        {
        }


        /// <summary>
        /// Returns true when the file loaded or does not exist; any other exception puts its
        /// message in Error and returns false.
        /// </summary>
        public bool Read()
        {
            try
            {
                // Reading PathHelper.Path here for the first time creates the configuration
                // folders on disk if they are missing.
                ComplexSettings.Read(PathHelper.Path.CommunicationSettingsFile,this);
            }
            catch (SettingsException ex) when (ex.ExceptionType == SettingsException.ErrorType.FileNotFoundException)
            {
                return true;
            }
            catch(Exception ex)
            {
                // error is only assigned here and never cleared by Read, so a message from an
                // earlier failed Read remains after a later successful one unless a caller resets
                // Error.
                error = ex.Message;
                return false;
            }
            return true;
        }

        public void Write()
        {
            try
            {
                ComplexSettings.Write(PathHelper.Path.CommunicationSettingsFile,this);
            }
            catch(Exception)
            {
                throw;
            }
        }

        [NotSaveableAttributes]
        public WebProxy WebServiceProxy
        {
            get
            {
                if(useProxi)
                {
                    NetworkCredential networkCredential = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
                    // Address and port are joined as text before the WebProxy string constructor
                    // parses them: ProxyPort 8080 appends ":8080" to ProxyAddress.
                    WebProxy webProxy = new WebProxy(proxyAddress + ":" + proxyPort);
                    webProxy.Credentials = networkCredential;
                    return webProxy;
                }
                else
                    return default(WebProxy);
            }
        }


        public bool UseProxy
        {
            get
            {
                return useProxi;
            }

            set
            {
                useProxi = value;
            }
        }

        public string ProxyAddress
        {
            get
            {
                return proxyAddress;
            }

            set
            {
                proxyAddress = value;
            }
        }

        public int ProxyPort
        {
            get
            {
                return proxyPort;
            }

            set
            {
                proxyPort = value;
            }
        }

        public string ProxyUser
        {
            get
            {
                return proxyUser;
            }

            set
            {
                proxyUser = value;
            }
        }

        public string ProxyPassword
        {
            get
            {
                return proxyPassword;
            }

            set
            {
                proxyPassword = value;
            }
        }

        public string ProxyDomain
        {
            get
            {
                return proxyDomain;
            }

            set
            {
                proxyDomain = value;
            }
        }

        [NotSaveableAttributes]
        public string Error
        {
            get
            {
                return error;
            }

            set
            {
                error = value;
            }
        }


        public int DaysToWait
        {
            get
            {
                return daysToWait;
            }

            set
            {
                daysToWait = value;
            }
        }
    }
}
