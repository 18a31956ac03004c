using System;

namespace VelnoRio.Lib2.Math
{
    public class MeteoMath
    {

        public readonly static double manBarLapseRate =  0.0117;
        public readonly static double earthRadius45 = 6356.766;
        /// <summary>
        /// Latent heat of vaporisation used by the psychrometric constant.
        /// </summary>
        private static double lambda = 2.45;// [MJ Kg-1];
        public static double Lambda
        {
            get { return lambda; }
        }

        private static double g_sc = 0.082; //  MJ m-2 min-1
        public static double G_sc
        {
            get { return g_sc; }
        }

        private static double epsilon = 0.622;
        public static double Epsilon
        {
            get { return epsilon; }
        }

        private static double cp = 0.0010131; // [ MJ Kg-1 °C-1 ]
        public static double Cp
        {
            get { return cp; }
        }


        public struct Altitude
        {
            private double alt;
            public double Alt
            {
                get { return alt; }
                set { alt = value; }
            }
        }

        public struct Pressure
        {
            public double p;
            public double t;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="DecimalDegree"></param>
        /// <returns></returns>
        private static double DegreeToRad(double DecimalDegree)
        {
            
            // Degrees to radians; 180 gives PI.
            double result = 2.0D * System.Math.PI * DecimalDegree / 360.0D ;
            return result;
        }
        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="DecimalDegree"></param>
        /// <param name="NordSud"></param>
        /// <returns></returns>
        public static double StandardLatitude(double DecimalDegree, bool NordSud)
        {
            double rad = DegreeToRad(DecimalDegree);
            double result;
            // true keeps the latitude positive, false gives it a negative sign.
            if (NordSud)
            {
                result = rad;
            }
            else
            {
                result = -rad;
            } 
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="alt"></param>
        /// <returns></returns>
        public static double PressionEstimation(double alt)
        {
            
            // Standard-atmosphere pressure in kPa from altitude in metres; 0 m gives 101.3.
            double numerator = (293.0 - 0.0065*alt);
            double denominator = 293.0 ;
            double pow = System.Math.Pow((numerator / denominator), 5.26);
            double result = 101.3 * pow;
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static double PsicroCostant(double pressure)
        {
            
            // Psychrometric constant in kPa per °C; at 101.3 kPa it is about 0.0673.
            double result = cp * pressure / (Epsilon * Lambda);
            
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="altitude"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static double PsicroCostant(Altitude altitude, double input)
        {
            // The struct is passed by value, so setting Alt here never changes the caller's value;
            // input is the altitude actually used.
            altitude.Alt = input;

            double result;
            double pressure = PressionEstimation(altitude.Alt);

            result = cp * pressure / (Epsilon * Lambda);

            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public static double SatVapour(double temp)
        {
            // Saturation vapour pressure in kPa; 20 °C gives about 2.338.
            double result =  0.6108 * System.Math.Exp(17.27 * temp / (temp + 237.3));

           return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public static double InvDistance(int day, int month, int year)
        {
            double result;
            // Throws ArgumentOutOfRangeException for an impossible date.
            DateTime date = new DateTime(year, month, day);
            int J = date.DayOfYear;
            // The year is always divided as 365 days even in leap years, where day 366 goes
            // slightly past a full turn.
            double rad = 2.0 * System.Math.PI / 365.0 * J;
            double resultOfCos =  (0.033 *System.Math.Cos(rad));
            result = 1 + resultOfCos;
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public static double Distance(int day,int month, int year)
        {
                       
            double inv = InvDistance(day, month, year);
            // Reciprocal of the inverse relative distance.
            double result = System.Math.Pow(inv, -1);
            
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public static double SolarInclination(int day, int month, int year)
        {
            double result;
            DateTime date = new DateTime(year, month, day);
            int J = date.DayOfYear;
            double rad = 2.0 * System.Math.PI / 365.0 * J;
            double sin = System.Math.Sin(rad - 1.39);
            result = 0.409 * sin;
            return result;
        }

        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="DecimalDegree"></param>
        /// <param name="NordSud"></param>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public static double DawnAngleIncidence(double DecimalDegree, bool NordSud, int day, int month, int year)
        {
            // Acos returns NaN when the tangent product is outside -1..1, as at polar latitudes in
            // polar day or night.
            double arcos = System.Math.Acos(-1.0 * System.Math.Tan(StandardLatitude(DecimalDegree, NordSud)) * System.Math.Tan(SolarInclination(day, month, year)));
           
            return arcos;
        }


        /// <summary>
        /// Da misure in praticolada D.1 Uso coltivazione di riferimento
        /// </summary>
        /// <param name="globalRadiation"></param>
        /// <param name="albedo"></param>
        /// <returns></returns>
        public static double SolarNetRadiation(double globalRadiation, double albedo)
        {
            double result = (1 - albedo) * globalRadiation;

            return result;
        }

        

        /// <summary>
        /// Convert pressure from station to geopotential height
        /// given current and mean temperatures 
        /// </summary>
        /// <param name="pressureHPa">Station pressure (HPa)</param>
        /// <param name="elevationM">Elevation (m)</param>
        /// <param name="meanTempC">Monthly mean temperature (°C)</param>
        /// <param name="refPressureHpa">Pressure used to calculate reference (HPa)</param>
        /// <returns></returns>
        public static double StationPressureToGeopotentialHeight(double pressureHPa,
            double elevationM, double meanTempC, double refPressureHpa)
        {
            double z1 = GeopotentialAltitude(elevationM);
            double part1 = System.Math.Log(refPressureHpa / pressureHPa);
            double part2 = CtoF(meanTempC) + 459.7;
            // Uses Fahrenheit plus 459.7, a Rankine temperature, with the same constants as
            // PressureReductionRatio.
            return (z1 - (part1 * part2) / (0.061454 - part1 * manBarLapseRate / 2.0));
        }

        /// <summary>
        /// Convert a pressure from station level to an adjusted sea level pressure (HPa)
        /// </summary>
        /// <param name="pressureHPa">Station pressure (HPa)</param>
        /// <param name="elevationM">Elevation (m)</param>
        /// <param name="currentTempC">Current temperature (°C)</param>
        /// <param name="meanTempC">Monthly mean temperature (°C)</param>
        /// <param name="humidity">Humidity (0-100 %)</param>
        /// <returns></returns>
        public static double StationToSeaLevelPressure(double pressureHPa, double elevationM,
            double currentTempC, double meanTempC, int humidity)
        {
            return pressureHPa * PressureReductionRatio(pressureHPa, elevationM, currentTempC, meanTempC, humidity);
        }

        /// <summary>
        /// Calculate a pressure adjustment factor from station pressure to sea level
        /// </summary>
        /// <param name="pressureHPa">Station pressure (HPa)</param>
        /// <param name="elevationM">Elevation (m)</param>
        /// <param name="currentTempC">Current temperature (°C)</param>
        /// <param name="meanTempC">Monthly mean temperature (°C)</param>
        /// <param name="humidity">Humidity (0-100 %)</param>
        /// <returns></returns>
        public static double PressureReductionRatio(double pressureHPa, double elevationM,
            double currentTempC, double meanTempC, int humidity)
        {
            double part1, part2;

            // Zero humidity skips the vapour correction entirely.
            if (humidity > 0)
                part2 = 9.0 / 5.0 * HumidityCorrection(currentTempC, elevationM, humidity);
            else
                part2 = 0.0;

            part1 = GeopotentialAltitude(elevationM);

            // The exponent divides geopotential height by a Rankine temperature with a half
            // lapse-rate term and a humidity term added.
            return System.Math.Exp((part1 * 0.061454) / (CtoF(meanTempC) +
                459.7 + (part1 * manBarLapseRate / 2.0) + part2));
        }

        /// <summary>
        /// Calculate humidity correction in inches of mercury
        /// </summary>
        /// <param name="currentTempC">Current Temperature (°C)</param>
        /// <param name="elevationM">Elevation (m)</param>
        /// <param name="humidity">Humidity (0-100 %)</param>
        /// <returns></returns>
        public static double HumidityCorrection(double currentTempC, double elevationM, int humidity)
        {
            double vaporPressure = ActualVaporPressure(currentTempC, humidity);
            return vaporPressure * (.00000000283220 * elevationM * elevationM + .0000222500000 * elevationM + .1074300);
        }

        /// <summary>
        /// Calculate actual vapor pressure 
        /// </summary>
        /// <param name="tempC">Temperature (°C)</param>
        /// <param name="humidity">Humidity (0-100 %)</param>
        /// <returns></returns>
        public static double ActualVaporPressure(double tempC, int humidity)
        {
            // humidity is a percentage; 50 gives half of saturation.
            return humidity * SaturationVaporPressure(tempC) / 100.0;
        }

        /// <summary>
        /// Calculate the saturation vapor pressure in millibars
        /// </summary>
        /// <param name="tempC">Temperature (°C)</param>
        /// <returns></returns>
        public static double SaturationVaporPressure(double tempC)
        {
            // Saturation vapour pressure in hPa (millibars), unlike SatVapour, which gives kPa; 0
            // °C gives 6.1121.
            double term = (18.678 - tempC / 234.5) * tempC / (257.14 + tempC);
            return 6.1121 * System.Math.Exp(term);
        }

        /// <summary>
        /// Calculate the geopotential altitude
        /// </summary>
        /// <param name="geometricAltitudeM">Altitude (m)</param>
        /// <returns></returns>
        public static double GeopotentialAltitude(double geometricAltitudeM)
        {
            // Earth radius is kept in km, so it is scaled by 1000 to match metres.
            return (earthRadius45 * 1000) * geometricAltitudeM / ((earthRadius45 * 1000) + geometricAltitudeM);
        }

        public static double CtoF(double value)
        {
            return (value * 9.0 / 5.0) + 32.0;
        }
    }
}
