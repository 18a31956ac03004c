using System;

namespace VelnoRio.Lib2.Utilities
{
	/// <summary>
	/// Class that provides the current timestamp.
	/// </summary>
	public class DateTime_ms
	{
		#region METODI PRIVATI
		/// <summary>
		/// Costruttore privato per impedire l'istanziazione di questa classe
		/// </summary>
		DateTime_ms()
		{}

		#endregion

		#region PROPRIETA'

		/// <summary>
		/// Returns the current local timestamp.
		/// </summary>
		public static DateTime Now
		{
			get
			{
				// Local time. The private constructor leaves the static members as the only
				// access.
				return DateTime.Now;
			}
		}
		#endregion
	}
}
