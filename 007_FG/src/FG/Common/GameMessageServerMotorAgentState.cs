/*
 * Message type that carries a NetMotorAgentStateSnapshot under GMT_SERVER_MOTORAGENT_STATE. It
 * adds no fields of its own, so CopyFrom only runs the GameMessageMotorAgent base copy.
 */
namespace FG.Common
{
    public class GameMessageServerMotorAgentState : GameMessageMotorAgent<NetMotorAgentStateSnapshot>
                                          , ICopyable<GameMessageServerMotorAgentState>
    {
        public GameMessageServerMotorAgentState()
            : base(EnumGameMessageType.GMT_SERVER_MOTORAGENT_STATE)
        {
        }
        
        public void CopyFrom(GameMessageServerMotorAgentState original)
        {
            base.CopyFrom(original);
        }
    } //~class GameMessageServerMotorAgentState
} //~namespace FG.Common
