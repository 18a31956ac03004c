using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Formula per il calcolo delle principali grandezze psicrometriche
    /// </summary>
    public class Psicrometric
    {
        private const double Const_ISO_KPsicr = 0.000667;

        private const double Const_Psicro_C1 = 0.611;

        private const double Const_ISO_Psicro_C2 = 17.27;
        private const double Const_ISO_Psicro_C3 = 237.3;

        private const double Const_VDI_PsicroBelow0_C2 = 17.84;
        private const double Const_VDI_PsicroBelow0_C3 = 245.43;

        private const double Const_VDI_PsicroOver0_C2 = 17.08;
        private const double Const_VDI_PsicroOver0_C3 = 234.18;

        /// <summary>
        /// ISO uses one pair of constants; VDI, and any other value of the enum, switches pair at 0
        /// °C of the reference temperature.
        /// </summary>
        private void AssignC2C3(double ta, ref double C2, ref double C3)
        {
            switch (standardUsed)
            {
                case Standards.ISO:
                    C2 = Const_ISO_Psicro_C2;
                    C3 = Const_ISO_Psicro_C3;
                    break;

                case Standards.VDI:
                default:
                    if (ta < 0)
                    {
                        C2 = Const_VDI_PsicroBelow0_C2;
                        C3 = Const_VDI_PsicroBelow0_C3;
                    }
                    else
                    {
                        C2 = Const_VDI_PsicroOver0_C2;
                        C3 = Const_VDI_PsicroOver0_C3;
                    }
                    break;
            }
        }

        /// <summary>
        /// Calcola la temperatura in gradi Kelvin data la temperatura in gradi Celsius
        /// </summary>
        /// <param name="CelsiusTemperature">Temperatura in gradi Celsius</param>
        /// <returns></returns>
        public static double KelvinTemperature(double CelsiusTemperature)
        {
            // The offset used is 273.16, not 273.15.
            return CelsiusTemperature + NumericConstants.ZeroKelvin;
        }

        /// <summary>
        /// Calcola la temperatura in gradi Celsius data la temperatura in gradi Kelvin
        /// </summary>
        /// <param name="KelvinTemperature">Temperatura in gradi Kelvin</param>
        /// <returns></returns>
        public static double CelsiusTemperature(double KelvinTemperature)
        {
            return KelvinTemperature - NumericConstants.ZeroKelvin;
        }

        /// <summary>
        /// Utilizza la costante psicrometrica secondo lo standard ISO
        /// </summary>
        public void SetISOKPsicrometric()
        {
            kPsicrometric = Const_ISO_KPsicr;
        }

        /// <summary>
        /// Calcola l'umidita' relativa partendo da terma e wet bulb temperatures
        /// </summary>
        /// <param name="ta">Temperatura aria</param>
        /// <param name="tw">Temperatura wet bulb</param>
        /// <param name="p">Pressione</param>
        /// <returns>Umidita' relativa calcolata in valore percentuale (0 to 100).</returns>
        public double Calc_RH(double ta, double tw, double p)
        {
            double retVal;
            try
            {
                double Pas_ta;
                double Pa;

                // Saturation pressure at ta and wet-bulb pressure from Calc_pa are both in kPa, so
                // the ratio is unitless.
                Pas_ta = Calc_pas_x(ta, ta);
                Pa = Calc_pa(ta, tw, p);
                retVal = Pa * 100 / Pas_ta;
                // Clamped to 0..100 because inconsistent ta, tw, p can give a vapour pressure
                // outside the physical range.
                if (retVal > 100)
                    retVal = 100.0;
                else if (retVal < 0)
                    retVal = 0.0;
            }
            catch (ArithmeticException ae)
            {
                // Double arithmetic on bad input gives NaN or Infinity rather than throwing, so
                // this catch only sees exceptions raised by the called code.
                throw new PsicrometricException("Error calculating RH: ta=" + ta.ToString() + " tw=" + tw.ToString() + " p=" + p.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola l'umidita' assoluta data la temperatura dell'aria e l'umidita relativa
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <returns>Umidita' assoluta</returns>
        public double Calc_AH(double ta, double RH)
        {
            double retVal;
            try
            {
                double Pa;

                Pa = Calc_pa_2(ta, RH);
                // Pa is in kPa; times 10 gives hPa, and the result is grams per cubic metre with
                // the water-vapour gas constant.
                retVal = Pa * 10 / (0.0046151 * KelvinTemperature(ta));
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating AH: ta=" + ta.ToString() + " RH=" + RH.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola l'umidita' specifica data la temperatura dell'aria, l'umidita' relativa e la pressione
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <param name="p">Pressione (hPa)</param>
        /// <returns>Umidita' specifica (g/kg)</returns>
        public double Calc_SH(double ta, double RH, double p)
        {
            double retVal;
            try
            {
                double Pa;

                Pa = Calc_pa_2(ta, RH);
                // The pressures are scaled from kPa to hPa, so p is in kPa here despite the hPa
                // label; the final 1000 gives g/kg.
                retVal = 0.622 * Pa * 10 / (p * 10 - 0.378 * Pa * 10) * 1000;
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating SH: ta=" + ta.ToString() + " RH=" + RH.ToString() + " p=" + p.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola la temperatura di rugiada data la temperatura dell'aria e l'umidita relativa
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        public double Calc_td(double ta, double RH)
        {
            double retVal;
            try
            {
                double Pa;
                double c2 = 0;
                double c3 = 0;

                Pa = Calc_pa_2(ta, RH);
                // The constants must match those used by Calc_pas_x so that this exactly inverts
                // the saturation formula.
                AssignC2C3(ta, ref c2, ref c3);
                // Inverse of the Magnus formula: for Pa = 0.611 the log is 0 and the result is 0
                // °C; RH of 0 gives log of 0 and -Infinity.
                retVal = c3 * System.Math.Log(Pa / Const_Psicro_C1) / (c2 - System.Math.Log(Pa / Const_Psicro_C1));
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating td: ta=" + ta.ToString() + " RH=" + RH.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola la pressione di vapor saturo alla temperatura indicata.
        /// </summary>
        /// <param name="tx">Temperatura (°C)</param>
        /// <param name="ta">Temperatura di riferimento (°C)</param>
        /// <returns>la pressione di vapor saturo a tx</returns>
        public double Calc_pas_x(double tx, double ta)
        {
            double retVal;
            try
            {
                double c2 = 0, c3 = 0;

                // The constants are chosen by the reference temperature ta, not tx, so the wet
                // bulb is evaluated with the air temperature's set.
                AssignC2C3(ta, ref c2, ref c3);
                retVal = Const_Psicro_C1 * System.Math.Exp(c2 * tx / (tx + c3));
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating pas: tx=" + tx.ToString() + " ta=" + ta.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola il rapporto di mescolanza r
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <param name="p">Pressione (hPa)</param>
        /// <returns>Rapporto di mescolanza r</returns>
        public double Calc_r(double ta, double RH, double p)
        {
            double retVal;
            try
            {
                double Ssu;

                Ssu = Calc_SH(ta, RH, p);
                // Converts specific humidity to mixing ratio in g/kg: 10 g/kg gives 10 / 990 *
                // 1000, about 10.1.
                retVal = Ssu / (1000 - Ssu) * 1000;
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating r: ta=" + ta.ToString() + " RH=" + RH.ToString() + " p=" + p.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola l'entalpia dell'aria umida in kJ/kg (Air-Water Vapour)
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <param name="p">Pressione (hPa)</param>
        /// <returns>Entalpia dell'aria umida (kJ/kg*a=Q1.1)</returns>
        public double Calc_hs(double ta, double RH, double p)
        {
            double retVal;
            try
            {
                double Pa;

                Pa = Calc_pa_2(ta, RH);
                Pa = Pa * 10;
                // Pa and p are both scaled by 10, so their ratio is unchanged; enthalpy in kJ/kg
                // of dry air.
                retVal = (1.006 * ta + (0.622 * Pa / (p * 10 - Pa)) * (2501 + 1.805 * ta)); // Entalpia aria Umida
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating hs: ta=" + ta.ToString() + " RH=" + RH.ToString() + " p=" + p.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola la pressione di vapore alla temperatura dell'aria e l'umidita relativa indicate
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="tw">Temperatura wet bulb (°C)</param>
        /// <param name="p">Pressione atmosferica (hPa)</param>
        /// <returns>Pressione di vapore</returns>
        public double Calc_pa(double ta, double tw, double p)
        {
            double Retval;
            try
            {
                double Pasw;

                Pasw = Calc_pas_x(tw, ta);
                // Psychrometer equation; kPsicrometric must be in the units of 1/°C so that its
                // product with p matches Pasw.
                Retval = Pasw - kPsicrometric * p * (ta - tw);
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating pa: ta=" + ta.ToString() + " tw=" + tw.ToString() + " p=" + p.ToString(), ae);
            }

            return Retval;
        }

        /// <summary>
        /// Calcola la pressione di vapore alla temperatura dell'aria e l'umidita relativa indicate
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <returns>Pressione di vapore</returns>
        public double Calc_pa_2(double ta, double RH)
        {
            double retVal;
            try
            {
                double Pas_ta;

                Pas_ta = Calc_pas_x(ta, ta);
                // RH is a percentage, so 100 gives saturation pressure.
                retVal = RH * Pas_ta / 100;
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating pa: ta=" + ta.ToString() + " RH=" + RH.ToString(), ae);
            }

            return retVal;
        }

        /// <summary>
        /// Calcola la Wet Bulb in base alla temperatura dell'aria, umidita' relativa e la pressione
        /// </summary>
        /// <param name="ta">Temperatura (°C)</param>
        /// <param name="RH">Umidita' relativa (%)</param>
        /// <param name="p">Pressione (hPa)</param>
        /// <returns>Temperatura wet bulb</returns>
        public double Calc_tw(double ta, double RH, double p)
        {
            double retVal;

            try
            {
                double Pas_ta;
                double c2 = 0, c3 = 0;

                Pas_ta = Calc_pas_x(ta, ta);

                AssignC2C3(ta, ref c2, ref c3);

                // Newton iteration starts from the air temperature, where the wet bulb equals ta
                // at saturation.
                retVal = ta;

                short n = 0;
                // At most 999 iterations; if it does not converge the last estimate is returned
                // without any error.
                while ((n = (short)(n + 1)) < 1000)
                {
                    double Pas_tw;
                    double errore;
                    double pasDerivata;
                    double Pasder;
                    double analogico;

                    Pas_tw = Calc_pas_x(retVal, ta);
                    errore = (Pas_tw - kPsicrometric * p * (ta - retVal)) / Pas_ta - RH / 100;
                    // Derivative of the Magnus saturation pressure with respect to the wet-bulb
                    // temperature.
                    pasDerivata = Pas_tw * (c2 * c3) / ((System.Math.Pow(c3 + retVal, 2)));
                    Pasder = (pasDerivata + (kPsicrometric * p)) / Pas_ta;
                    analogico = retVal - errore / Pasder;

                    // Stops when a step moves the estimate by less than 0.00001 °C.
                    if (System.Math.Abs(analogico - retVal) < 0.00001)
                        break;

                    retVal = analogico;
                }
            }
            catch (ArithmeticException ae)
            {
                throw new PsicrometricException("Error calculating tw: ta=" + ta.ToString() + " RH=" + RH.ToString(), ae);
            }

            return retVal;
        }

        public enum Standards
        {
            ISO,
            VDI
        };

        private Standards standardUsed;

        public Standards StandardUsed
        {
            get { return standardUsed; }
            set { standardUsed = value; }
        }

        /// <summary>
        /// Costante psicrometrica
        /// </summary>
        private double kPsicrometric;
        public double KPsicrometric
        {
            get { return kPsicrometric; }
            set { kPsicrometric = value; }
        }

        /// <summary>
        /// Inizializza una istanza con lo standard ISO e la Costante psicrometrica ISO
        /// </summary>
        public Psicrometric()
        {
            // VDI is reached only by setting StandardUsed afterwards; the constant stays ISO
            // unless KPsicrometric is set.
            standardUsed = Standards.ISO;
            SetISOKPsicrometric();
        }
    }
}
