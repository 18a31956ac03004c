using System.IO;

namespace ComponentSpace.Ftp.Proxy
{
	/// <summary>
	/// Bits utility class.
	/// </summary>
	internal class Bits
	{
		/// <summary>
		/// Bound the value to 16-bits.
		/// </summary>
		/// <param name="valueToConvert">The value to convert.</param>
		/// <returns>The converted value.</returns>
		public static int To16(int valueToConvert)
		{
			// Ensure value is limited to 16-bits.
			return valueToConvert & 0xffff;
		}

		/// <summary>
		/// Write a 16-bit integer.
		/// </summary>
		/// <param name="binaryWriter">The binary writer to write the 16-bit value to.</param>
		/// <param name="valueToWrite">The value to write.</param>
		public static void Write16(BinaryWriter binaryWriter, int valueToWrite)
		{
			// Write bits 15-8
			binaryWriter.Write((byte) ((valueToWrite >> 8) & 0xff));

			// Write bits 7-0
			binaryWriter.Write((byte) (valueToWrite & 0xff));
		}

		/// <summary>
		/// Write a 32-bit integer.
		/// </summary>
		/// <param name="binaryWriter">The binary writer to write the 32-bit value to.</param>
		/// <param name="valueToWrite">The value to write.</param>
		public static void Write32(BinaryWriter binaryWriter, int valueToWrite)
		{
			// Write bits 31-24
			binaryWriter.Write((byte) ((valueToWrite >> 24) & 0xff));

			// Write bits 23-16
			binaryWriter.Write((byte) ((valueToWrite >> 16) & 0xff));

			// Write bits 15-8
			binaryWriter.Write((byte) ((valueToWrite >> 8) & 0xff));

			// Write bits 7-0
			binaryWriter.Write((byte) (valueToWrite & 0xff));
		}

		/// <summary>
		/// Read a 16-bit integer value.
		/// </summary>
		/// <param name="binaryReader">The binary reader to reader the 16-bit value from.</param>
		/// <returns>The integer value.</returns>
		public static int Read16(BinaryReader binaryReader)
		{
			int value = 0;

			// Read bits 15-8
			value += binaryReader.ReadByte() << 8;

			// Read bits 7-0
			value += binaryReader.ReadByte();

			return value;
		}

		/// <summary>
		/// Read a 32-bit integer value.
		/// </summary>
		/// <param name="binaryReader">The binary reader to reader the 32-bit value from.</param>
		/// <returns>The integer value.</returns>
		public static int Read32(BinaryReader binaryReader)
		{
			int value = 0;

			// Read bits 31-24
			value += binaryReader.ReadByte() << 24;

			// Read bits 23-16
			value += binaryReader.ReadByte() << 16;

			// Read bits 15-8
			value += binaryReader.ReadByte() << 8;

			// Read bits 7-0
			value += binaryReader.ReadByte();
			
			return value;
		}
	} // End of Bits class
}
