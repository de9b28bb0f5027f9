/*
 * Exception carrying an EOS Result code; its Message puts that result before the given text or the
 * default note.
 */
using Epic.OnlineServices;
using System;

public class EOSException : Exception
{
    public Result EOSResult { get; private set; }
    public override string Message => $"EOS result: {EOSResult} - message: {base.Message}";
    public EOSException(Result result, string message = "No more information") : base(message) { EOSResult = result; }
}
