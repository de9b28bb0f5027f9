/*
 * Message built on GameMessageMotorTasks and tagged GMT_SERVER_MOTORTASKS. It adds no fields, so
 * CopyFrom just runs the base class copy.
 */
namespace FG.Common
{
    public class GameMessageServerMotorTasks : GameMessageMotorTasks, ICopyable<GameMessageServerMotorTasks>
    {
        public GameMessageServerMotorTasks()
            : base(EnumGameMessageType.GMT_SERVER_MOTORTASKS)
        {
        }

        public void CopyFrom(GameMessageServerMotorTasks original)
        {
            base.CopyFrom(original);
        }
    } //~class GameMessageServerMotorTasks
} //~namespace FG.Common
