using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Errore nel calcolo di una grandezza psicrometrica.
    /// </summary>
    public class PsicrometricException : Exception
    {
        public PsicrometricException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
