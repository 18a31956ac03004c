/*
 * Looks up a file extension's association in the Windows registry's classes root and keeps the
 * extension, description, open command and icon path as strings. GetRegisteredFile goes from the
 * extension key's default value to the type key and reads that key's description,
 * Shell\Open\Command and DefaultIcon values. The instance methods turn these strings into file
 * paths, an icon or a fallback description.
 */
using System;
using System.Drawing;
using System.IO;
using Microsoft.Win32;


namespace VelnoRio.Lib2.Utilities {
	public class RegisteredFileType {
		string iconFile;

		string ext = string.Empty;
		string desc = string.Empty;
		string openCommand = string.Empty;

		public RegisteredFileType() {
			
		}

		public FileInfo GetExecutableFileInfo() {
			try {
				if(string.IsNullOrEmpty(this.openCommand)) return null;
				// Everything after the first ".exe" is dropped, so "C:\App\a.exe %1" yields
				// "C:\App\a.exe"; with no match, or a match at index 0, the whole command is used
				// as the path.
				int pos = this.openCommand.IndexOf(".exe", StringComparison.InvariantCultureIgnoreCase);
				if(pos > 0) return new FileInfo(this.openCommand.Substring(0, pos + 4));
				else return new FileInfo(this.openCommand);
			} catch { return null; }
		}

		public Icon GetIcons() {
			try {
				FileInfo file = GetIconFileInfo();
				if(file == null || !file.Exists) return null;
				else return Icon.ExtractAssociatedIcon(file.FullName);
			} catch { return null; }
		}

		public FileInfo GetIconFileInfo() {
			try {
				if(string.IsNullOrEmpty(this.iconFile)) return null;
				// A comma separates the path from a trailing part, so "shell.dll,3" yields
				// "shell.dll"; without a comma the whole string is the path.
				int pos = this.iconFile.IndexOf(",", StringComparison.InvariantCultureIgnoreCase);
				if(pos > 0) return new FileInfo(this.iconFile.Substring(0, pos));
				else return new FileInfo(this.iconFile);
			} catch { return null; }
		}
		public string Extension {
			get { return this.ext; }
			set { this.ext = value; }
		}

		public string FileTypeDescription {
			get {
				try {
					// With no stored description, this falls back to the executable's file name
					// from the open command, and otherwise to an empty string.
					if(!string.IsNullOrEmpty(this.desc)) return this.desc;
					else if(!string.IsNullOrEmpty(this.openCommand)) {
						FileInfo file = this.GetExecutableFileInfo();
						if(file != null) return file.Name;
						else return string.Empty;
					} else return string.Empty;
				} catch { return string.Empty; }
			}
			set { this.desc = value; }
		}

		public string OpenCommand {
			get { return this.openCommand; }
			set { this.openCommand = value; }
		}

		public string IconFile {
			get { return this.iconFile; }
			set { this.iconFile = value; }
		}

		public static RegisteredFileType GetRegisteredFile(string ext) {
			RegisteredFileType rft = new RegisteredFileType();
			// "txt" and ".txt" both become ".txt".
			if(!ext.StartsWith(".")) ext = "." + ext;
			rft.Extension = ext;
			using(RegistryKey rootKey = Registry.ClassesRoot) {
				using(RegistryKey keyExt = rootKey.OpenSubKey(ext)) {
					if(keyExt == null) return null;
					else {
						// The extension key's default value names the type key, and the type key's
						// default value is the description.
						object val = keyExt.GetValue("");
						if(val == null) return null;
						using(RegistryKey key = rootKey.OpenSubKey(val.ToString())) {
							if(key == null) return null;
							object descVal = key.GetValue("");

							if(descVal != null) rft.FileTypeDescription = descVal.ToString();

							// Quotes are removed from both values. A missing command or icon key
							// or value makes the whole lookup return null, but a missing
							// description does not.
							using(RegistryKey key2 = key.OpenSubKey(@"Shell\Open\Command")) {
								if(key2 != null) {
									object datVal = key2.GetValue("");
									if(datVal != null)
										rft.OpenCommand = datVal.ToString().Replace("\"", "");
									else return null;
								} else return null;
							}

							using(RegistryKey key2 = key.OpenSubKey(@"DefaultIcon")) {
								if(key2 != null) {
									object datVal = key2.GetValue("");
									if(datVal != null)
										rft.iconFile = datVal.ToString().Replace("\"", "");
									else return null;
								} else return null;
							}
						}
						return rft;
					}
				}
			}
		}
		/// <summary>
		/// This only checks whether a subkey with the given name exists directly under the classes
		/// root.
		/// </summary>
		public static bool CheckIfMicrosoftApplicationExist(string application) {
			using(RegistryKey rootKey = Registry.ClassesRoot) {
				using(RegistryKey keyExt = rootKey.OpenSubKey(application)) {
					if(keyExt == null) return false;
					else return true;
				}
			}
		}
	}
}
