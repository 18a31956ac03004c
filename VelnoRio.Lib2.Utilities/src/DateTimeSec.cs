using System;

namespace VelnoRio.Lib2.Utilities
{
	/// <summary>
	/// Entità logica utilizzata per contenere una data e un orario espressi secondo una rappresentazione
	/// convenzionale e memorizzanta in una variabile di 32 bit.
	/// Ovvero la data da trasmettere/ricevere in sequenza binaria deve contenere
	/// in 'uint' il numero di secondi trascorsi dal 01-01-1990 alle ore 00.00.00
	/// </summary>
	public struct DateTimeSec
	{
		// La data di partenza, in questo caso il 01-01-1990 0.00.00
		private static DateTime startDT = new DateTime(StartYear, 1, 1);
		private const ushort StartYear = 1990;

		private uint seconds;
		private DateTime dt;

		public DateTimeSec(DateTime DT)
		{
			if (DT < startDT)
				DT = startDT;
			dt = DT;
			// Conversione del nuovo DT da anno corrente a quello specificato
			TimeSpan diff = DT - startDT;
			seconds = (uint)diff.TotalSeconds;
		}
		public DateTimeSec(uint Seconds)
		{
			seconds = Seconds;
			byte ss = (byte)(Seconds % 60);				// in secondi
			byte mm = (byte)(Seconds % 3600 / 60);		// in minuti
			byte hh = (byte)(Seconds % 86400 / 3600);	// in ore
			Seconds-=(uint)(3600*(uint)hh + 60*(uint)mm + (uint)ss);
			int days = (int)(Seconds/86400);// in giorni
			dt = startDT + new TimeSpan(days, hh, mm, ss);
		}
		

		public uint Seconds
		{
			get { return seconds; }
		}
		public DateTime DT
		{
			get { return dt; }
		}
	}
}
