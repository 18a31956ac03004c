/*
 * Fits a Weibull distribution, with shape k and scale c, to a histogram whose bin centres are in x
 * and whose frequencies are in y. GetBestFit steps k over an integer-scaled grid and keeps the
 * candidate with the smallest error. The error is either the squared difference between the binned
 * density and y, or the distance from the data's energy pattern factor. The scale c then follows
 * from the supplied mean through the gamma function. The gamma function is either approximated in
 * closed form or integrated numerically with GammaN steps of width GammaStep. Failures are caught
 * and their message is stored in LastError.
 */
using System;
using Vallerio.AppSettings;

namespace VelnoRio.Lib2.Math
{
    public class Weibull
    {
        #region Enums
        public enum BestFitModes { MeanSquare, EnergyPattern };
        public enum GammaModes { Simplified, Iterative };
        #endregion

        #region Parameters
        private double k; //[-] Weibull shape factor
        private double c; //[V] Weibull scale factor
        private double avgVal; //[W/m2] Integrale della distribuzione o potenza media
        private double ptot; //[-] Percentuale considerata
        /// <summary>
        /// With the defaults, CalcGammaByIterations samples 100000 points at a step of 0.01,
        /// covering the range from 0 up to 1000.
        /// </summary>
        private int gamman = 100000; //numero di punti di campionamento per la funzione gamma
        private double gammaStep = .01; //campionamento per la funzione gamma con metodo degli integrali
        private string lastError = string.Empty; //ultimo errore verificatosi nel calcolo
        #endregion

        #region Internal functionalities
        /// <summary>
        /// Returns false only if an exception is thrown. The bins in x are taken as equally spaced,
        /// y must be at least as long as x, and kstep must be positive.
        /// </summary>
        public bool GetBestFit(double[] x, double[] y, double meanvalue, double kstart, double kend, double kstep, BestFitModes mode, GammaModes gmode)
        {
            try
            {
                double Delta = 0;
                double BestDelta = double.MaxValue;
                double KtoTest = 0, CToTest = 0;
                double i, k0 = 1000.0, ke = 0, dx = 1;

                // The bin width comes from the first two centres. A single-bin histogram uses a
                // width of 1.
                if (x.Length >= 2) dx = x[1] - x[0];

                // k0 is the smallest power of ten from 10 to 1000 that turns kstep into at least
                // 1, and it stays 1000 if none does. Example: kstep 0.01 gives k0 = 100. Then
                // kstart 1.5 and kend 3 become 150 and 300 with a step of 1, so k runs 1.50, 1.51,
                // … 3.00 with no accumulated floating-point drift.
                for (i = 1.0; i < 4; i++)
                    if ((kstep * (System.Math.Pow(10.0, (i)))) >= 1.0) { k0 = (System.Math.Pow(10.0, (i))); break; }
                int k12 = System.Convert.ToInt32(kstart * k0);
                int k34 = System.Convert.ToInt32(kend * k0);
                int k52 = System.Convert.ToInt32(kstep * k0);

                // The data's energy pattern is computed once and compared against every candidate
                // k.
                if (mode == BestFitModes.EnergyPattern) ke = CalcEnergyPattern(x, y);

                // k remains 0 if no candidate produces a Delta below double.MaxValue.
                this.c = 0; this.k = 0; this.avgVal = 0.0;
                for (int j = k12; j <= k34; j += k52)
                {
                    KtoTest = j / k0;
                    switch (mode)
                    {
                        // The mean-square mode needs a c for each candidate k, derived from
                        // meanvalue.
                        case BestFitModes.MeanSquare:
                            CToTest = GetC(meanvalue, KtoTest, gmode);
                            Delta = CalcMeanSquaresDelta(x, y, dx, KtoTest, CToTest);
                            break;
                        // The energy-pattern mode depends only on k; meanvalue is used just for
                        // the final c.
                        case BestFitModes.EnergyPattern:
                            Delta = CalcEnergyPatternDelta(ke, KtoTest);
                            break;
                    }
                    if (Delta < BestDelta)
                    {
                        BestDelta = Delta;
                        this.k = KtoTest;
                    }
                }

                this.c = GetC(meanvalue, this.k, gmode);
                this.avgVal = 0; ptot = 0;
                // ptot sums the fitted density over the bins, which gives the probability the
                // histogram range covers. avgVal adds the same masses weighted by each bin centre.
                for (int i1 = 0; i1 < x.Length; i1++)
                {
                    ptot += GetValueFromInternalKC(x[i1], dx);
                    avgVal += GetValueFromInternalKC(x[i1], dx) * x[i1];
                }
                return true;
            }
            catch (Exception err)
            {
                lastError = err.Message;
                return false;
            }
        }

        public double GetValueFromInternalKC(double x, double dv)
        {
            return GetValueFromKC(x, k, c, dv);
        }

        /// <summary>
        /// Weibull density (k/c)(x/c)^(k-1)·e^-(x/c)^k, multiplied by dv to give the mass of one
        /// bin. Example: with k 2, c 1, x 1 and dv 1, the result is 2·e^-1 ≈ 0.736.
        /// </summary>
        public double GetValueFromKC(double x, double localk, double localc, double dv)
        {
            return ((localk / localc) * System.Math.Pow(x / localc, localk - 1.0) * System.Math.Exp(-System.Math.Pow(x / localc, localk))) * dv;
        }

        /// <summary>
        /// Always uses the closed-form gamma approximation, whatever mode the fit used.
        /// </summary>
        public double GetValueFromKVmed(double x, double localk, double vmed, double dv)
        {
            double localc = GetC(vmed, localk, GammaModes.Simplified);
            return ((localk / localc) * System.Math.Pow(x / localc, localk - 1.0) * System.Math.Exp(-System.Math.Pow(x / localc, localk))) * dv;
        }

        /// <summary>
        /// The Weibull mean equals c·Γ(1+1/k), so c = vmed / Γ(1+1/k). An unknown mode yields 0.
        /// </summary>
        public double GetC(double vmed, double k, GammaModes mode)
        {
            switch (mode)
            {
                case GammaModes.Simplified:
                    // The closed form approximates Γ(1+1/k). For k 2 it gives √0.785 ≈ 0.886,
                    // against Γ(1.5) ≈ 0.886.
                    return vmed / CalcSimplifiedGamma(k);
                case GammaModes.Iterative:
                    return vmed / CalcGammaByIterations(1.0 + 1.0 / k);
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Bins at or below zero and infinite densities are skipped, because Pow(0, k-1) is
        /// infinite when k &lt; 1.
        /// </summary>
        private double CalcMeanSquaresDelta(double[] x, double[] y, double dv, double localk, double localc)
        {
            double Delta = 0;
            double val = 0;
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] <= 0.0) continue;
                val = GetValueFromKC(x[i], localk, localc, dv);
                if (double.IsInfinity(val)) continue;
                Delta += (System.Math.Pow((val - y[i]), 2));
            }
            return Delta;
        }

        /// <summary>
        /// Γ(1+3/k)/Γ(1+1/k)³ is the Weibull energy pattern factor; the absolute gap to the data's
        /// value is the error.
        /// </summary>
        private double CalcEnergyPatternDelta(double ke, double localk)
        {
            double km = 1.0 + 1.0 / localk;
            double kt = 1.0 + 3.0 / localk;

            double gkm = CalcGammaByIterations(km);
            double gkt = CalcGammaByIterations(kt);

            return System.Math.Abs((gkt / System.Math.Pow(gkm, 3.0)) - ke);
        }

        /// <summary>
        /// Computes Σy·x³ / (Σy·x)³, which equals mean(x³)/mean(x)³ when the frequencies in y sum
        /// to 1.
        /// </summary>
        private double CalcEnergyPattern(double[] x, double[] y)
        {
            double sum1 = 0.0, sum2 = 0.0;
            for (int i = 0; i < x.Length; i++)
            {
                sum1 += y[i] * System.Math.Pow(x[i], 3.0);
                sum2 += y[i] * x[i];
            }
            return sum1 / System.Math.Pow(sum2, 3.0);
        }

        private double CalcSimplifiedGamma(double localk)
        {
            return System.Math.Pow((.57 + .43 / localk), 1.0 / localk);
        }

        /// <summary>
        /// Left rectangle sum of t^(x-1)·e^-t from 0 to GammaN·GammaStep. The argument is at least
        /// 1 for positive k, so the first sample at t = 0 stays finite.
        /// </summary>
        private double CalcGammaByIterations(double x)
        {
            double ret = 0;
            double y = 0;
            for (int i = 0; i < gamman; i++)
            {
                ret += CalcGammaPoint(x, y, gammaStep);
                y += gammaStep;
            }
            return ret;
        }
        private double CalcGammaPoint(double x, double y, double step)
        {
            return (System.Math.Pow(y, x - 1.0) * System.Math.Exp(-y)) * step;
        }
        #endregion

        #region External functionalities
        /// <summary>
        /// Building Weibull instance empty for BestFit calculation
        /// </summary>
        public Weibull()
        { }
        /// <summary>
        /// Building Weibull instance with K,C parameters 
        /// </summary>
        public Weibull(double c, double k)
        {
            // The parameter order is scale c, then shape k. AvgValue and Ptot stay 0 because only
            // GetBestFit sets them.
            this.c = c;
            this.k = k;
        }
        #endregion

        #region Properties
        public double K
        {
            get { return k; }
        }
        public double C
        {
            get { return c; }
        }
        public double AvgValue
        {
            get { return avgVal; }
        }
        public double Ptot
        {
            get { return ptot; }
        }
        /// <summary>
        /// Neither setter is validated. Both affect later iterative gamma evaluations: GetC in
        /// Iterative mode and every energy-pattern fit.
        /// </summary>
        public int GammaN
        {
            get { return gamman; }
            set { this.gamman = value; }
        }
        public double GammaStep
        {
            get { return gammaStep; }
            set { this.gammaStep = value; }
        }
        public string LastError
        {
            get { return lastError; }
        }
        #endregion
    }
}
