using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// This class describes the minimum and maximum value of a scale
    /// </summary>
    public class ScaleLimits
    {
        /// <summary>
        /// Throws NullReferenceException for null input.
        /// </summary>
        public void CopyFrom(ScaleLimits sl)
        {
            this.start = sl.Start;
            this.end = sl.End;
        }

        private float start;

        /// <summary>
        /// Gets or sets the minimum value for a scale
        /// </summary>
        public float Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        private float end;

        /// <summary>
        /// Gets or sets the maximum value for a scale
        /// </summary>
        public float End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }
    }
}
