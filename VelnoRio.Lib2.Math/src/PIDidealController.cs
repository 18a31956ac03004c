using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Implementation of an ideal PID controller
    /// </summary>
    public class PIDidealController
    {
        /// <summary>
        /// Constructor
        /// Initialize kc = 1, i = 1, d = 0, sampleInterval = 1
        /// </summary>
        public PIDidealController()
        {
            kc = 1;
            i = 1;
            d = 0;
            sampleInterval = 1;
            // Reset does not touch setPoint or measurement, which stay 0 until set.
            Reset();
        }

        /// <summary>
        /// Gets or sets Kc (proportional gain) 
        /// every time this value is modified control will be recalc
        /// </summary>
        public double Kc
        {
            get
            {
                return kc;
            }
            set
            {
                kc = value;
                // Changing a gain recomputes Control from the stored errors without adding a new
                // sample to the sum.
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Gets or sets integral time (must be bigger than 0)
        /// every time this value is modified control will be recalc
        /// </summary>
        public double I
        {
            get
            {
                return i;
            }
            set
            {
                i = value;
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Gets or sets derivative time
        /// every time this value is modified control will be recalc
        /// </summary>
        public double D
        {
            get
            {
                return d;
            }
            set
            {
                d = value;
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Gets or sets sample interval (must be bigger than 0)
        /// every time this value is modified control will be recalc
        /// </summary>
        public double SampleInterval
        {
            get
            {
                return sampleInterval;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                sampleInterval = value;
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Get/Set the set point of the controller (residual error is reset to 0)
        /// </summary>
        public double SetPoint
        {
            get
            {
                return setPoint;
            }
            set
            {
                setPoint = value;
                // Changing the set point clears the accumulated integral and the previous error.
                Reset();
            }
        }

        /// <summary>
        /// Hardware of application measured value
        /// When this value is set error and control are automatically calced
        /// </summary>
        public double Measurement
        {
            get
            {
                return measurement;
            }
            set
            {
                measurement = value;
                // Order matters: the previous error is saved before the new one is computed, so
                // the derivative uses consecutive samples.
                err_im1 = err_i;
                err_i = setPoint - measurement;
                err_sum += err_i;
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Read error without modify measurement
        /// </summary>
        public double Error
        {
            get
            {
                return err_i;
            }
        }

        /// <summary>
        /// Read control value
        /// </summary>
        public double Control
        {
            get
            {
                return control;
            }
        }

        private void UpdateControlValue()
        {
            // Ideal form: Kc * (e + T/I * sum(e) + D * (e - e_prev) / T). With Kc 1, I 1, T 1, D 0
            // and two errors of 2, Control = 2 + 4 = 6.
            control = kc * (err_i + sampleInterval / i * err_sum + d * (err_i - err_im1) / sampleInterval);
        }

        /// <summary>
        /// Reset summatory of all control error and all
        /// measurement at actual set point
        /// </summary>
        public void Reset()
        {
            err_i = 0.0;
            err_im1 = 0.0;
            err_sum = 0.0;
            control = 0.0;
        }

        private double err_sum;
        private double err_im1;

        private double kc;
        private double i;
        private double d;
        private double sampleInterval;
        private double setPoint;
        private double measurement;
        private double err_i;
        private double control;
    }
}
