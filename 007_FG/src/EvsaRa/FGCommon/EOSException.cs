/*
 * Defines two exceptions for EOS failures: one carries the EOS result code and puts it in front of
 * the message, and the other reports that no exchange code was found on the command line.
 */
using System;
using Epic.OnlineServices;

namespace EvsaRa.FGCommon
{
    public class EOSException : Exception
    {
        public Result EOSResult { get; private set; }
      
        public override string Message => $"EOS result: {EOSResult} - message: {base.Message}";
        
        public EOSException( Result result, string message = "No more information") : base ( message )
        {
            EOSResult = result;
        }
    }
    
    public class EOSNoExchangeCodeException : Exception
    {
        public EOSNoExchangeCodeException() : base ( "No exchange code found in cmd line args" )
        {
        }
    }
}
