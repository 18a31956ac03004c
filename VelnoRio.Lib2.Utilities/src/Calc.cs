namespace VelnoRio.Lib2.Utilities
{
    public class Calc
    {
        /// <summary>
        /// Calcola la percentuale basandosi sui valori dei due loop in esecuzione.
        /// </summary>
        /// <param name="extLoopIndex">Variabile di conteggio del loop esterno</param>
        /// <param name="intLoopIndex">Variabile di conteggio del loop interno</param>
        /// <param name="extLoopMax">Valore massimo del loop esterno</param>
        /// <param name="intLoopMax">Valore massimo del loop interno</param>
        /// <returns></returns>
        public static int TwoIterLoopsPercCompl(int extLoopIndex, int intLoopIndex, 
            int extLoopMax, int intLoopMax)
        {
            // The inner index is zero-based. Example: extLoopIndex 1, intLoopIndex 4, maxima 4 and
            // 10 give 25 * 1.5 = 37.5, truncated to 37.
            return (int)((100.0 / extLoopMax) * (extLoopIndex  + (intLoopIndex + 1.0)/intLoopMax));
        }
    }
}
