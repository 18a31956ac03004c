using System;

namespace VelnoRio.Lib2.Utilities
{
	/// <summary>
	/// Summary description for ArrayHelper.
	/// </summary>
	public class ArrayHelper
	{
		/// <summary>
		/// Redimensionamento di una System.Array
		/// </summary>
		/// <param name="oldArray">Array da redimensionare</param>
		/// <param name="newSize">Nuove dimensioni</param>
		/// <returns>New array</returns>
		public static Array ResizeArray(Array oldArray, int newSize)
		{
			// Returns a new array of the same element type and leaves oldArray unchanged.
			int oldSize = oldArray.Length;
			Type elementType = oldArray.GetType().GetElementType();
			Array newArray = Array.CreateInstance(elementType, newSize);
			// Shrinking drops trailing elements. Growing leaves the new slots at their default
			// value.
			int preserveLength = Math.Min(oldSize, newSize);
			if (preserveLength > 0)
				Array.Copy(oldArray, newArray, preserveLength);
			return newArray;
		}
	}
}
