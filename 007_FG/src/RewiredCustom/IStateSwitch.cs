namespace RewiredCustom
{
    /// <summary>
    /// A visual that shows one of two states of a touch control (e.g. pressed or released).
    /// </summary>
    public interface IStateSwitch
    {
        void SetState(bool state);
    }
}
