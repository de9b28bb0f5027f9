/*
 * Exception signalling login backoff that carries the earlier login error's message and keeps that
 * error as its InnerException.
 */
using System;

public class LoginBackoffException : Exception
{
    public LoginBackoffException(Exception previousLoginError) : base(previousLoginError.Message, previousLoginError){ }
}
