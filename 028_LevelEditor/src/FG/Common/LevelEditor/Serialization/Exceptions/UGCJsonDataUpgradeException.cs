/*
 * Defines the exception type for failures while upgrading level JSON data, with an optional
 * message.
 */
using System;

namespace FG.Common.LevelEditor.Serialization.Exceptions
{
    public class UGCJsonDataUpgradeException : Exception
    {
        public UGCJsonDataUpgradeException()
        {
        }

        public UGCJsonDataUpgradeException(string message) : base(message)
        {
        }
    }
}
