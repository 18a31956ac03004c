using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Implementation of PID controller in parallel configuration
    /// Start integration and derivation since instance is built
    /// </summary>
    public class PIDcontroller
    {
        /// <summary>
        /// Build an instance with Kp=1 Ki=0 and Kd=0
        /// </summary>
        public PIDcontroller()
        {
            kp = 1;
            ki = 0;
            kd = 0;
            // With Ki and Kd at 0 the controller is purely proportional until gains are set.
            Reset();
        }

        /// <summary>
        /// Proportional value used for control calc
        /// every time this value is modified control will be recalc
        /// </summary>
        public double Kp
        {
            get
            {
                return kp;
            }
            set
            {
                kp = value;
                // Changing a gain recomputes Control from the stored errors without taking a new
                // sample.
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Integration value used for control calc
        /// every time this value is modified control will be recalc
        /// </summary>
        public double Ki
        {
            get
            {
                return ki;
            }
            set
            {
                ki = value;
                UpdateControlValue();
            }
        }

        /// <summary>
        /// Derivative value used for control calc
        /// every time this value is modified control will be recalc
        /// </summary>
        public double Kd
        {
            get
            {
                return kd;
            }
            set
            {
                kd = value;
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
                // Setting the set point clears the integral sum and previous error, so the next
                // derivative term sees a jump from 0.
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
                // The previous error is saved before the new one is computed; swapping these would
                // zero the derivative term.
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
            // Parallel form with no sample time: Ki and Kd must already include it. With Kp 1, Ki
            // 0.5 and errors 2 then 3, Control = 3 + 2.5 = 5.5.
            control = kp * err_i + ki * err_sum + kd * (err_i - err_im1);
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

        private double kp;
        private double ki;
        private double kd;
        private double setPoint;
        private double measurement;
        private double err_i;
        private double control;
    }
}
