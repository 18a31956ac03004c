/*
 * Declares per-row min/max record keeping, with a registration flag and a reset period picked from
 * ResetMinMaxRecord.
 */
using System;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public enum ResetMinMaxRecord
    {
        Min1,
        Min10,
        Hour1,
        Hour3,
        Hour6,
        Hour12,
        Day1,
        Day10,
        Month1
    }

    public interface IControlWithMinMaxRecords
    {
        bool IsRegistered { get; set; }
        ResetMinMaxRecord ResetPeriod { get; set; }

        /// <summary>
        /// Row results come back as a float array.
        /// </summary>
        float[] GetMInMaxValues(int irow);
        void ResetMinMax(int irow, DateTime dt);
    }
}
