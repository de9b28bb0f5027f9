namespace RewiredCustom
{
    /// <summary>
    /// A touch control whose pressed state can be cleared from outside, for example when the
    /// action it drives is stopped by the game.
    /// </summary>
    public interface IResetElement
    {
        /// <summary>Whether an outside resetter may clear the element now.</summary>
        bool CanBeAutoReset();

        void ResetElement();
    }
}
