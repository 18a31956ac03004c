/*
 * Holds the settings for exporting data to a text file: whether to append to an existing file,
 * whether to write a header row (on by default), and the DataFormatOptions used to format values.
 * Both constructors set Digits to -1; they differ only in the number written for a missing
 * numerical value.
 */
using VelnoRio.Lib2.Utilities;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Summary description for TextFileExportProperties.
	/// </summary>
	public class TextFileExportProperties
	{
		private bool appendToFile;
        private bool showHeader = true;
		private DataFormatOptions formatOptions;

		public TextFileExportProperties()
		{
            formatOptions = new DataFormatOptions(true);
            formatOptions.MissingNumericalValue = -999999;
            formatOptions.Digits = -1;
        }

        public TextFileExportProperties(double missingNumVal)
        {
            formatOptions = new DataFormatOptions(true);
            formatOptions.MissingNumericalValue = missingNumVal;
            formatOptions.Digits = -1;
        }

        public DataFormatOptions FormatOptions
		{
			get
			{
				return formatOptions;
			}
			set
			{
				formatOptions=value;
			}
		}

		public bool AppendToFile
		{
			get{return appendToFile;}
			set{this.appendToFile=value;}
		}

        public bool ShowHeader
        {
            get { return showHeader; }
            set { showHeader = value; }
        }
    }
}
