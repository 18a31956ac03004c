using System;

namespace VelnoRio.Lib2.Math.CartesianEq
{
    /// <summary>
    /// Describes a point described by cartesian form (x,y)
    /// </summary>
    public class Point
    {
        public double x;
        public double y;

        /// <summary>
        /// Initialize an instance with x and y values
        /// </summary>
        /// <param name="x">x axis value</param>
        /// <param name="y">y axis value</param>
        public Point(double x, double y)
        {
            // Fields are public and mutable, so a Line built from a point does not follow later
            // changes to it.
            this.x = x;
            this.y = y;
        }
    }
}
