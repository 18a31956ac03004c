/*
 * Holds the download details for one locale of a release: a link, a description, an info link, a
 * locale code and a size. VersionProperties keeps a list of these and picks one by locale code,
 * compared case-insensitively, falling back to defaultCode when nothing matches. GetDimension
 * turns a byte count into readable text.
 */
using System;
using System.Xml.Serialization;

namespace VelnoRio.Lib2.ProductBase
{
    public class VersionUrl
    {
        /// <summary>
        /// This is the fallback code that VersionProperties.LocalUrl searches for when the
        /// requested locale has no entry.
        /// </summary>
        public static readonly string defaultCode = "en";
        public static readonly int kBytes = 1024;
        /// <summary>
        /// This is 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        public static readonly int mBytes = 1024 * kBytes;
        #region variabili protette
        protected string url;
        protected string description;
        protected string infoLink;
        protected string localCode;
        protected int dimension;
        #endregion
        #region costruttori
        /// <summary>
        /// Leaves every string null and the dimension at zero until the properties are set.
        /// </summary>
        public VersionUrl() { }
        public VersionUrl(string url, string description, string infoLink, string localCode, int dimension)
        {
            this.url = url;
            this.description = description;
            this.infoLink = infoLink;
            this.localCode = localCode;
            this.dimension = dimension;
        }
        #endregion
        /// <summary>
        /// Formtatta nice la dimensione
        /// </summary>
        /// <param name="dimension"></param>
        /// <returns></returns>
        public static string GetDimension(int dimension)
        {
            // Values under one megabyte are reported in KB instead. For example, 1,572,864 gives
            // 1.5, which prints as "1.50 MB". 512,000 gives about 0.49, so it takes the KB branch,
            // giving 500 and "500.00 KB". Zero and negative sizes always land in the KB branch.
            double val = Convert.ToDouble(dimension) / VersionUrl.mBytes;
            if (val < 1)
            {
                val = Convert.ToDouble(dimension) / kBytes;
                // The format uses the current culture, so the decimal separator can vary.
                return String.Format("{0:0.00} KB", val);
            }
            return String.Format("{0:0.00} MB", val);
        }
        #region variabili pubbliche
        public string Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        public string InfoLink
        {
            get
            {
                return this.infoLink;
            }
            set
            {
                this.infoLink = value;
            }
        }
        public string LocalCode
        {
            get
            {
                return this.localCode;
            }
            set
            {
                this.localCode = value;
            }
        }
        public int Dimension
        {
            get
            {
                return this.dimension;
            }
            set
            {
                this.dimension = value;
            }
        }

        /// <summary>
        /// Returns a multi-line dump that VersionProperties.ToString embeds under its own
        /// separators.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            s.Append("url: " + this.Url + System.Environment.NewLine);
            s.Append("desc: " + this.Description + System.Environment.NewLine);
            s.Append("ilink: " + this.InfoLink + System.Environment.NewLine);
            s.Append("dim: " + this.Dimension.ToString() + System.Environment.NewLine);
            s.Append("loccode: " + this.LocalCode + System.Environment.NewLine);
            return s.ToString();
        }
        #endregion
    }
}
