/*
 * Exception type for this library's errors, built only from a message string.
 */
using System;

namespace Elmevia
{
    public class ElmeviaException : Exception
    {
        public ElmeviaException(string msj) : base(msj) { }
    }
}
