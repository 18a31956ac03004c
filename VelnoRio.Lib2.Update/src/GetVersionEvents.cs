/*
 * Event data for a version lookup. One type carries the resulting VersionProperties array, and the
 * other carries the exception that ended the lookup.
 */
using System;
using VelnoRio.Lib2.ProductBase;

namespace VelnoRio.Lib2.Update
{
	public class GetVersionCompletedEventArgs : EventArgs
	{
		private VelnoRio.Lib2.ProductBase.VersionProperties[] vps;

		public GetVersionCompletedEventArgs(VelnoRio.Lib2.ProductBase.VersionProperties[] vps)
		{
			this.vps = vps;
		}

		public VelnoRio.Lib2.ProductBase.VersionProperties[] Versions
		{
			get {return vps;}
		}
	}

	public class GetVersionOnErrorEventArgs : EventArgs
	{
		private Exception ex;

		public GetVersionOnErrorEventArgs(Exception ex)
		{
			this.ex = ex;
		}

		public Exception ExError
		{
			get {return ex;}
		}
	}
}
