/*
 * Plain result holders for the minimum, average and maximum of a series; the second type also
 * carries the fraction of valid samples.
 */
using System;

namespace VelnoRio.Lib2.Math
{
    public struct MinAveMax
    {
        public double Min;
        public double Max;
        public double Ave;
    }

    public struct MinAveMaxValid
    {
        public double Min;
        public double Max;
        public double Ave;
        public double Valid;
    }
}
