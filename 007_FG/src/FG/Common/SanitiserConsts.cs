/*
 * Shared sanitiser values: the default batch lifetime, the base request timeout and the invalid
 * request id.
 */
using System;

namespace FG.Common
{
    public static class SanitiserConsts
    {
        public const int BatchLifetimeMs = 1000;
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        public const int InvalidRequestId = -1;
    }
}
