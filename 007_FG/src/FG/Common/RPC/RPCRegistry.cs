using System;
using System.Collections.Generic;

namespace FG.Common.RPC
{
    /*
	 * Registry is a wrapper around a Dictionary, could wrap a collection (and replace SubjectFinder func)
     * Intended to be a natual place to store RPCCallables (netobjects posibly)
     * An instance can be created in the scene maybe and referenced via SerializeField, could become a partial singleton
	 */
    [Obsolete("RPC is deprecated, use RMI instead, more info in RMIBehaviour.cs")]
    public class RPCRegistry
    {
        public RPCRegistry()
        {
        }

        /// <summary>
        /// Capacity of 250 only presizes the table; more subjects can still be registered.
        /// </summary>
        readonly private Dictionary<RPCSubjectId, IRPCCallable> _subjects = new Dictionary<RPCSubjectId, IRPCCallable>(250);
        
        private RPCMessageRelayer _relayer;

        public void SetRPCRelayer(RPCMessageRelayer deliverRPCMessages)
        {
            _relayer = deliverRPCMessages;
        }
        /// <summary>
        /// Registering the same SubjectId again replaces the earlier subject rather than throwing.
        /// </summary>
        public void Register(IRPCCallable subject)
        {
			UnityEngine.Debug.LogFormat("[RPCRegistry] Registering IRPCCallable {0}, {1}", subject.SubjectId, subject);
			_subjects[subject.SubjectId] = subject;
			// The subject gets whatever relayer is set at this moment; calling SetRPCRelayer later
			// does not update subjects already registered.
			subject.SetRelayer(_relayer);
        }

        /// <summary>
        /// Returns null for an unknown id, which RPCReceiver treats as "drop the message".
        /// </summary>
        public IRPCCallable GetRPCSubjectById(RPCSubjectId subjectId)
        {
            _subjects.TryGetValue(subjectId, out var dicoSubject);
            return dicoSubject;
        }
    }
}
