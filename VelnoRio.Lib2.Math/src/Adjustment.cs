using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// This class will help you with the calc of the ADC adjustment
    /// formule and with DAC adjustment parameter.
    /// The formule for ADC can use a 2-3 order fit correction and
    /// the parameter for DAC adjustment is a linear correction
    /// </summary>
    public class Adjustment
    {
        /// <summary>
        /// Describes ADC Adjustment parameters
        /// Symmetrical function of ADC is calculated U = A0 + A1 * (N - N0) + A2(N - N0)^2 where A2=0 for linear function
        /// </summary>
        public class ADCAdjParams
        {
            private const int MaxTerms = 3;

            /// <summary>
            /// Initialize all parameters to zero and set number of terms to 0 too
            /// </summary>
            public ADCAdjParams()
            {
                // With 0 terms every index throws until NrTerms is set.
                usedTerms = 0;
                gamma = new double[MaxTerms];
            }

            /// <summary>
            /// Gets or sets the gamma parameter at input index
            /// Value of index must be inside number of terms setting
            /// </summary>
            public double this[byte Index]
            {
                get
                {
                    if (Index >= usedTerms)
                        throw new IndexOutOfRangeException();
                    return gamma[Index];
                }
                set
                {
                    if (Index >= usedTerms)
                        throw new IndexOutOfRangeException();
                    gamma[Index] = value;
                }
            }

            private int usedTerms;
            private double[] gamma;

            /// <summary>
            /// Gets or sets number of used x terms of the fit function
            /// The maximum number is 3.
            /// </summary>
            public int NrTerms
            {
                get
                {
                    return usedTerms;
                }
                set
                {
                    // Negative counts pass this check.
                    if (value > MaxTerms)
                    {
                        throw new ArgumentException("NrTerms bad value: " + value.ToString());
                    }
                    usedTerms = value;
                }
            }
        }

        /// <summary>
        /// Calculates ADC parameter
        /// </summary>
        /// <param name="ForcedInputValues">Array of forced input value sent/generated to input</param>
        /// <param name="MeasuredADCValues">Array of measured ADC value response</param>
        /// <returns>ADC parameter</returns>
        public static ADCAdjParams CalcADCAdjParams(double[] ForcedInputValues, double[] MeasuredADCValues)
        {
            //check input size
            if (ForcedInputValues.Length < 2 || ForcedInputValues.Length > 3)
            {
                throw new ArgumentOutOfRangeException("ForcedInputValues", ForcedInputValues.Length, "Array size must be 2 to 3");
            }

            // if forced size differs from adc measured throw excpetion
            if (ForcedInputValues.Length != MeasuredADCValues.Length)
            {
                throw new ArgumentException("ForcedInputValues and MeasuredADCValues must has same size");
            }

            ADCAdjParams result = new ADCAdjParams();
            // NrTerms must be set before the indexer is used, or its writes throw.
            result.NrTerms = ForcedInputValues.Length;

            double A2;
            bool MustCalc = false;
            if (ForcedInputValues.Length == 3)// if sent 3 forced value i must calc A2 parameter
            {
                // Equal last readings would divide by zero in the A2 formula, so the curve falls
                // back to linear.
                if (System.Math.Abs(MeasuredADCValues[2] - MeasuredADCValues[1]) < double.Epsilon)// if difference between last values is 0 use a 2 order approximation
                {
                    result[2] = 0;
                    MustCalc = false;
                }
                else
                    MustCalc = true;
            }

            if (MustCalc)
            {
                // A2 from the difference between the slopes of points 0 to 1 and 0 to 2; equal
                // first and second readings still divide by zero.
                A2 = (1.0 / (MeasuredADCValues[1] - MeasuredADCValues[2])) * (((ForcedInputValues[1] - ForcedInputValues[0]) / (MeasuredADCValues[1] - MeasuredADCValues[0])) - ((ForcedInputValues[2] - ForcedInputValues[0]) / (MeasuredADCValues[2] - MeasuredADCValues[0])));
                result[2] = A2;
            }
            else
            {
                A2 = 0;
            }
            // Linear term of U = A0 + A1*N + A2*N^2; with A2 = 0 it is the slope between the first
            // two points.
            result[1] =
                ((ForcedInputValues[1] - ForcedInputValues[0]) / (MeasuredADCValues[1] - MeasuredADCValues[0])) - ((MeasuredADCValues[1] + MeasuredADCValues[0])) * A2;

            // A0 makes the curve pass exactly through the first calibration point.
            result[0] =
                ForcedInputValues[0] - (MeasuredADCValues[0] * result[1]) - (MeasuredADCValues[0] * MeasuredADCValues[0] * A2);


            return result;
        }

        public struct DACAdjParams
        {
            public double m;
            public double q;
        }

        /// <summary>
        /// Calc DAC adjustment parameters (only parameter for linear correction)
        /// </summary>
        /// <param name="ForcedDACValues">2 values that will be sent to DAC output</param>
        /// <param name="MeasuredValues">2 values measured by external instrument</param>
        /// <returns></returns>
        public static DACAdjParams CalcDACAdjParams(double[] ForcedDACValues, double[] MeasuredValues,
            double MeasureScaleMin, double MeasureScaleMax)
        {
            //check input size
            if (ForcedDACValues.Length != 2)
            {
                throw new ArgumentOutOfRangeException("ForcedDACValues", ForcedDACValues.Length, "Array size must be 2");
            }
            //check input size
            if (MeasuredValues.Length != 2)
            {
                throw new ArgumentOutOfRangeException("MeasuredValues", MeasuredValues.Length, "Array size must be 2");
            }

            CartesianEq.Line conv1 = new VelnoRio.Lib2.Math.CartesianEq.Line(
                new VelnoRio.Lib2.Math.CartesianEq.Point(ForcedDACValues[0], MeasuredValues[0]),
                new VelnoRio.Lib2.Math.CartesianEq.Point(ForcedDACValues[1], MeasuredValues[1]));

            // The DAC values that would produce the scale ends on the measured line.
            double forcedMin = conv1.GetX(MeasureScaleMin);
            double forcedMax = conv1.GetX(MeasureScaleMax);

            // Maps 0..100 percent onto the DAC range: forced values 0 to 10 and measured 0 to 5 on
            // a 0 to 5 scale give m 0.1 and q 0.
            CartesianEq.Line conv2 = new VelnoRio.Lib2.Math.CartesianEq.Line(
                new VelnoRio.Lib2.Math.CartesianEq.Point(0, forcedMin),
                new VelnoRio.Lib2.Math.CartesianEq.Point(100, forcedMax));

            DACAdjParams Rval;


            Rval.m = conv2.m;
            Rval.q = conv2.q;

            return Rval;
        }
    }
}
