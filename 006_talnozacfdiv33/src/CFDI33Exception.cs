/*
 * Library-specific exception that carries a message and can wrap the underlying exception that
 * caused it.
 */
using System;

namespace talnoza.cfdi.v33
{
    public class CFDI33Exception:Exception
    {
        public CFDI33Exception( string message ):base( message )
        {

        }

        public CFDI33Exception( string message, Exception ex ) : base( message, ex )
        {

        }
    }
}
