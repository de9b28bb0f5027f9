using FG.Common;
using FG.Common.Network;
using FG.Common.RPC;
using MIVAREX.Utility;

[System.Obsolete("RPC is deprecated, use RMI instead via implementing RMIBehaviour as a base class")]
public class StaticRPCFGBehaviour : RPCFGBehaviour, IUniqueSceneIdComponent
{
    [ReadOnly]
    public uint uniqueId;

    private RPCSubjectId _rpcSubjectId;
    
    public uint UniqueId { get => uniqueId; set => uniqueId = value; }

    public override RPCSubjectId SubjectId => _rpcSubjectId;

    /// <summary>
    /// The subject id is derived from UniqueId, so the id must be assigned before Start runs.
    /// </summary>
    protected virtual void Start()
    {
        _rpcSubjectId = RPCSubjectId.CreateFromSceneHash(UniqueId);
        
        // This broadcast allows the system to determine when all RPC objects should be registered and to notify users of registrations
        Events.Broadcaster.Instance.Broadcast(new OnRPCAwake(this));
    }
}
