using System;

namespace VelnoRio.Lib2.Math.CartesianEq
{
    /// <summary>
    /// Describes a line in the euclidean space by y = mx + q
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Gets term of x
        /// </summary>
        public double m
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets intercept term
        /// </summary>
        public double q
        {
            get;
            private set;
        }

        /// <summary>
        /// Initialize an instance with m and q terms of the line
        /// </summary>
        /// <param name="m">term of x</param>
        /// <param name="q">intercept term</param>
        public Line(double m, double q)
        {
            this.m = m;
            this.q = q;
        }

        /// <summary>
        /// Initialize an instance define m and q terms using two points of the line
        /// </summary>
        /// <param name="p1">First point of the line</param>
        /// <param name="p2">Second point of the line</param>
        public Line(Point p1, Point p2)
        {
            // Equal x values give an infinite or NaN slope, because nothing checks for a vertical
            // line.
            this.m = (p2.y - p1.y) / (p2.x - p1.x);
            // Intercept from the two points: (0,1) and (2,5) give m 2, q 1.
            this.q = (p2.x * p1.y - p1.x * p2.y) / (p2.x - p1.x);
        }

        /// <summary>
        /// Retunur the value of x for a given y
        /// </summary>
        /// <param name="y">y value</param>
        /// <returns>the correspondent value of x</returns>
        public double GetX(double y)
        {
            // A horizontal line (m = 0) gives Infinity or NaN.
            return (y - q) / m;
        }

        /// <summary>
        /// Return the value of y for a given x
        /// </summary>
        /// <param name="x">x value</param>
        /// <returns>the correspondent value of y</returns>
        public double GetY(double x)
        {
            return m * x + q;
        }
    }
}
