/*
 * Exception for an RPC aimed at a subject id that cannot be found; both constructors build the
 * message from that id.
 */
using System;

namespace FG.Common.RPC
{
    public class RPCNoSuchObjectException : Exception
    {
        public RPCNoSuchObjectException(RPCSubjectId missingSubjectId)
            : base(IdToMessage(missingSubjectId))
        {
        }

        public RPCNoSuchObjectException(RPCSubjectId missingSubjectId, Exception inner)
            : base(IdToMessage(missingSubjectId), inner)
        {
        }

        private static string IdToMessage(RPCSubjectId missingSubjectId)
        {
            // Interpolation calls RPCSubjectId.ToString, which throws for an unknown subject type.
            return $"RPC subject {missingSubjectId} not found";
        }
    }
}
