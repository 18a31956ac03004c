/*
 * Checks the numeric library against fixed figures: psychrometric functions of one air state,
 * meteorological estimates, a Weibull fit of generated wind frequencies, two PID controllers,
 * calibration fits and table lookups, and a moving-window statistic. Each test builds its own
 * objects and shares no state, so the tests may run in any order. A double as the third argument
 * of Assert.Equal is an absolute tolerance, and an int is a count of decimal places.
 */
using System;
using VelnoRio.Lib2.Math;
using Xunit;

namespace VelnoRio.Tests
{
    // Expected values are reference figures (psychrometric tables, FAO-56 examples, hydrostatic
    // equation), not values taken from the code.
    public class MathTests
    {
        [Fact]
        public void Psychrometrics()
        {
            var ps = new Psicrometric(); // ISO; 20 °C, 50 %, 101.325 kPa
            Assert.Equal(2.339, ps.Calc_pas_x(20, 20), 0.005);
            Assert.Equal(9.27, ps.Calc_td(20, 50), 0.05);
            Assert.Equal(13.8, ps.Calc_tw(20, 50, 101.325), 0.1);
            // Feeding back 13.86, close to the 13.8 expected just above, must give about 50 %, so
            // the two functions stay inverse to each other within 0.1.
            Assert.Equal(50, ps.Calc_RH(20, 13.86, 101.325), 0.1);
            Assert.Equal(8.64, ps.Calc_AH(20, 50), 0.05);
            Assert.Equal(7.21, ps.Calc_SH(20, 50, 101.325), 0.05);
            // 7.26 and 7.21 differ by the factor 1 / (1 − 0.00721) ≈ 1.0073, so the two results
            // must keep that ratio within the tolerance.
            Assert.Equal(7.26, ps.Calc_r(20, 50, 101.325), 0.05);
            Assert.Equal(38.5, ps.Calc_hs(20, 50, 101.325), 0.1);
            // The standard is a settable property on the same instance, so the call after it uses
            // VDI.
            ps.StandardUsed = Psicrometric.Standards.VDI; // supercooled water below 0 °C
            Assert.Equal(0.2863, ps.Calc_pas_x(-10, -10), 0.0005);
        }

        [Fact]
        public void Meteo()
        {
            // FAO-56 examples 2 and 8 (1800 m; Rio de Janeiro 22°54'S on 3 September)
            Assert.Equal(81.8, MeteoMath.PressionEstimation(1800), 0.05);
            // 0.054 is 0.665e-3 times the 81.8 kPa expected just above.
            Assert.Equal(0.054, MeteoMath.PsicroCostant(new MeteoMath.Altitude(), 1800), 0.0005);
            Assert.Equal(2.338, MeteoMath.SatVapour(20), 0.0005);
            // The day given is day 246 of a non-leap year: 1 + 0.033 cos(2π·246/365) ≈ 0.985, and
            // 0.409 sin(2π·246/365 − 1.39) ≈ 0.120 rad on the next line.
            Assert.Equal(0.985, MeteoMath.InvDistance(3, 9, 2015), 0.0005);
            Assert.Equal(0.120, MeteoMath.SolarInclination(3, 9, 2015), 0.0005);
            // Taking 22.9° for 22°54' and the 0.120 rad above, arccos(−tan(−22.9°)·tan 0.120) ≈
            // 1.52 rad, and 24/π × 1.52 ≈ 11.6 h.
            Assert.Equal(1.52, MeteoMath.DawnAngleIncidence(22.9, false, 3, 9, 2015), 0.005); // 11.6 h of daylight
            // hydrostatic reduction with virtual temperature: 950 hPa at 500 m, 30 °C
            Assert.Equal(1004.77, MeteoMath.StationToSeaLevelPressure(950, 500, 30, 30, 0), 0.1);
            // Only the last argument changes, from 0 to 100, and the expected pressure falls by
            // about 0.93 hPa.
            Assert.Equal(1003.84, MeteoMath.StationToSeaLevelPressure(950, 500, 30, 30, 100), 0.1);
            // the barometric reduction's humidity term: e * (2.8322e-9 h² + 2.225e-5 h + 0.10743)
            Assert.Equal(MeteoMath.ActualVaporPressure(20, 80) * (2.8322e-9 * 2500 * 2500 + 2.225e-5 * 2500 + 0.10743), MeteoMath.HumidityCorrection(20, 2500, 80), 9);
        }

        [Fact]
        public void WeibullFit()
        {
            // wind speed frequencies of a Weibull distribution with k = 2, c = 6 (mean c * Γ(1.5))
            double[] x = new double[25], y = new double[25];
            // Bins are 1 m/s wide and centred on 0.5 … 24.5. Each y is the density k/c (x/c)^(k−1)
            // e^−(x/c)^k with k = 2 and c = 6, taken at the bin centre; the 25 bins cover nearly
            // all of the probability.
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i + 0.5;
                y[i] = 2.0 / 6 * (x[i] / 6) * Math.Exp(-Math.Pow(x[i] / 6, 2));
            }
            var w = new Weibull();
            // 5.3174 is the mean 6 × Γ(1.5) ≈ 6 × 0.8862 passed in. The fit must return true and
            // recover k and c within 0.02 and 0.05.
            Assert.True(w.GetBestFit(x, y, 5.3174, 1, 4, 0.01, Weibull.BestFitModes.MeanSquare, Weibull.GammaModes.Iterative));
            Assert.Equal(2.0, w.K, 0.02);
            Assert.Equal(6.0, w.C, 0.05);
            Assert.Equal(5.3174, w.AvgValue, 0.05);
            // GammaN is set before the Simplified run, and only k is checked after it.
            w.GammaN = 5000;
            Assert.True(w.GetBestFit(x, y, 5.3174, 1, 4, 0.01, Weibull.BestFitModes.EnergyPattern, Weibull.GammaModes.Simplified));
            Assert.Equal(2.0, w.K, 0.02);
            // two bins 2 m/s wide
            double[] x2 = { 4, 6 }, y2 = Array.ConvertAll(x2, v => w.GetValueFromKC(v, 2, 6, 2));
            // With only two points the fit still has to find k = 2 and c = 6; LastError is the
            // message shown if it returns false.
            Assert.True(w.GetBestFit(x2, y2, 5.3174, 1, 4, 0.01, Weibull.BestFitModes.MeanSquare, Weibull.GammaModes.Iterative), w.LastError);
            Assert.Equal(2.0, w.K, 0.02);
            Assert.Equal(6.0, w.C, 0.05);
        }

        [Fact]
        public void Controllers()
        {
            // Errors are SetPoint − Measurement: 3, then 2. Expected control is P 2 × 2 = 4, I 0.5
            // × (3 + 2) = 2.5 and D 1 × (2 − 3) = −1, total 5.5, which treats each assignment of
            // Measurement as one step.
            var pid = new PIDcontroller { Kp = 2, Ki = 0.5, Kd = 1, SetPoint = 10 };
            pid.Measurement = 7;
            pid.Measurement = 8; // errors 3 then 2
            Assert.Equal(2 * 2 + 0.5 * 5 + 1 * (2 - 3), pid.Control, 9);
            var ideal = new PIDidealController { Kc = 2, I = 4, D = 1, SampleInterval = 0.5, SetPoint = 10 };
            ideal.Measurement = 7;
            ideal.Measurement = 8;
            Assert.Equal(2 * (2 + 0.5 / 4 * 5 + 1 * (2 - 3) / 0.5), ideal.Control, 9);
        }

        [Fact]
        public void AdjustmentAndTables()
        {
            // U = 1 + 2 N + 0.5 N^2 through three calibration points
            var adc = Adjustment.CalcADCAdjParams(new[] { 1.0, 3.5, 7.0 }, new[] { 0.0, 1.0, 2.0 });
            // Checking the points: N = 1 gives 1 + 2 + 0.5 = 3.5 and N = 2 gives 1 + 4 + 2 = 7, so
            // the coefficients come back lowest order first.
            Assert.Equal(new[] { 1.0, 2.0, 0.5 }, new[] { adc[0], adc[1], adc[2] });
            // Two points give a line: slope (10 − 0) / (600 − 100) = 0.02, and offset 0 − 0.02 ×
            // 100 = −2.
            var lin = Adjustment.CalcADCAdjParams(new[] { 0.0, 10.0 }, new[] { 100.0, 600.0 });
            Assert.Equal(new[] { -2.0, 0.02 }, new[] { lin[0], lin[1] });
            // DAC 0..10 gives 1..6 V; a 1..6 V scale maps 0..100 % to DAC 0..10
            var dac = Adjustment.CalcDACAdjParams(new[] { 0.0, 10.0 }, new[] { 1.0, 6.0 }, 1, 6);
            // 0..100 % across 1..6 V lands on DAC 0..10, so DAC = 0.1 × percent + 0, giving m =
            // 0.1 and q = 0.
            Assert.Equal(0.1, dac.m, 9);
            Assert.Equal(0.0, dac.q, 9);

            // 1 + 2 × 2 + 3 × 2² = 17, so the coefficients are taken lowest power first.
            Assert.Equal(17, FDTevaluator.CalcPolinomial(2, new[] { 1.0, 2.0, 3.0 }));
            var table = new[] { new FDTevaluator.InterpSingleRow(0, 0), new FDTevaluator.InterpSingleRow(10, 100), new FDTevaluator.InterpSingleRow(20, 120) };
            // Inputs outside 0..20 take the end row's value (−5 → 0, 25 → 120). Inside the range
            // the value is linear between rows, so 15 → 100 + 20 × 5/10 = 110.
            Assert.Equal(new[] { 0.0, 50, 100, 110, 120 }, Array.ConvertAll(new[] { -5.0, 5, 10, 15, 25 }, v => FDTevaluator.CalcInterpolation(v, table)));
        }

        [Fact]
        public void Statistics()
        {
            // A window of 3 keeps the last three inserted values. The values 2, 3, 4 give mean 3
            // and standard deviation √((1 + 0 + 1)/(3 − 1)) = 1, which is the n − 1 form.
            var sc = new StatisticalCalc(3);
            foreach (double v in new[] { 1.0, 2, 3, 4 }) sc.InsertValue(v); // window 2, 3, 4
            Assert.Equal(new[] { 3.0, 2, 4, 1 }, new[] { sc.Average, sc.Min, sc.Max, sc.StdDev });
            sc.InsertValue(0); // window 3, 4, 0
            Assert.Equal(new[] { 0.0, 4 }, new[] { sc.Min, sc.Max });
            sc = new StatisticalCalc(4);
            foreach (double v in new[] { 2.0, 4, 8, 11 }) sc.InsertValue(v);
            sc.Size = 4; // the same size keeps the window and its statistics
            // (2 + 4 + 8 + 11) / 4 = 6.25.
            Assert.Equal(new[] { 6.25, 2, 11 }, new[] { sc.Average, sc.Min, sc.Max });
            // −999 marks a missing value and is left out: min 1, mean (1 + 5)/2 = 3, max 5. Valid
            // is the share of values kept, 2 of 3.
            MinAveMax mam = StatisticalCalc.GetMinAveMax(new[] { 1.0, -999, 5 }, -999);
            Assert.Equal(new[] { 1.0, 3, 5 }, new[] { mam.Min, mam.Ave, mam.Max });
            Assert.Equal(2.0 / 3, StatisticalCalc.GetMinAveMaxValid(new[] { 1.0, -999, 5 }, -999).Valid, 9);
        }
    }
}
