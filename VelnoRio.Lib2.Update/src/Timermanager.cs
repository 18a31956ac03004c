/*
 * Decides whether an update check is due, which happens once the current time reaches the last
 * check time plus a number of days to wait (5 by default). ReadInfo passes this object and
 * TimerManager.xml, found under the common data path's Versioning folder, to ComplexSettings.Read,
 * then tests the fields. WriteInfo ignores failures.
 */
using System;

namespace VelnoRio.Lib2.Update
{
	public class TimerManager
	{
		private DateTime lastCheckData;
		private int dayToWait;
		private bool toUpdate;
		private VelnoRio.Lib2.ProductInfo.ProductInfo pi;

		public TimerManager(VelnoRio.Lib2.ProductInfo.ProductInfo pi)
		{
			this.pi = pi;
			SetDefault();
		}

		public bool CheckToUpdate()
		{
			// With dayToWait set to 5, a check made at noon becomes due at noon five days later. A
			// value of 0 or less makes the check due at once.
			DateTime limit = lastCheckData.AddDays(Convert.ToDouble(dayToWait)); 

			if (DateTime.Now.CompareTo(limit) >= 0)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Returns true when the file is missing or anything throws. Those paths also reset the
		/// fields to now and 5 days, so a CheckToUpdate call that follows returns false.
		/// </summary>
		public bool ReadInfo()
		{
			toUpdate = true;
			System.IO.FileInfo fInfo = null;
			try
			{
				fInfo = new System.IO.FileInfo(GetFileName());
				if (fInfo.Exists)
				{
					Vallerio.AppSettings.ComplexSettings.Read(fInfo.FullName, 
						this);

					DateTime limit = lastCheckData.AddDays(
						Convert.ToDouble(dayToWait)); 

					if (DateTime.Now.CompareTo(limit) < 0)
					{
						toUpdate = false;
					}
				}
				else
				{
					SetDefault();
				}
			}
			catch
			{
				SetDefault();
			}
			return toUpdate;
		}

		public void WriteInfo()
		{
			try
			{
				Vallerio.AppSettings.ComplexSettings.Write(GetFileName(), 
												this);
			}
			catch
			{}
		}

		/// <summary>
		/// Creates the Versioning folder if it is absent, so that WriteInfo has a place to write.
		/// </summary>
		private string GetFileName()
		{
			System.Text.StringBuilder sb = 
						new System.Text.StringBuilder();
			sb.Append(pi.CommonDataPath);
			sb.Append("\\Versioning");
			if (!System.IO.Directory.Exists(sb.ToString()))
			{
				System.IO.Directory.CreateDirectory(sb.ToString());
			}
			sb.Append("\\TimerManager.xml");
			return sb.ToString();
		}

		private void SetDefault()
		{
			lastCheckData = DateTime.Now;
			dayToWait = 5;
		}

		public DateTime LastCheckData
		{
			get {return lastCheckData;}
			set {lastCheckData = value;}
		}

		public int DaysToWait
		{
			get {return dayToWait;}
			set {dayToWait = value;}
		}

		[Vallerio.AppSettings.NotSaveableAttributes]
		public bool ToUpdate
		{
			get {return toUpdate;}
		}
	}
}
