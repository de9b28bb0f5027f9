/*
 * Six read-only event structs, one for each customiser option kind, each carrying only the
 * selected option. In this code, CostumeMenuVisualsHandler listens for the colour, pattern,
 * costume and faceplate events and forwards each option to FallguyCustomisationHandler.
 */
using Events;

namespace BrisaRa
{
    /// <summary>
    /// CostumeMenuVisualsHandler ignores this event when its option converts to false.
    /// </summary>
    public readonly struct OnColourOptionSelected : IEvent
    {
        public ColourOption ColourOption { get; }

        public OnColourOptionSelected(ColourOption selectedOption)
        {
            ColourOption = selectedOption;
        }
    }

    public readonly struct OnPatternOptionSelected : IEvent
    {
        public SkinPatternOption SkinPatternOption { get; }

        public OnPatternOptionSelected(SkinPatternOption selectedOption)
        {
            SkinPatternOption = selectedOption;
        }
    }

    /// <summary>
    /// Forwarded to UpdateCostumeOption with false as the second argument.
    /// </summary>
    public readonly struct OnCostumeOptionSelected : IEvent
    {
        public CostumeOption CostumeOption { get; }

        public OnCostumeOptionSelected(CostumeOption selectedOption)
        {
            CostumeOption = selectedOption;
        }
    }

    /// <summary>
    /// Forwarded to UpdateFaceplateColours.
    /// </summary>
    public readonly struct OnFaceplateOptionSelected : IEvent
    {
        public FaceplateOption FaceplateOption { get; }

        public OnFaceplateOptionSelected(FaceplateOption selectedOption)
        {
            FaceplateOption = selectedOption;
        }
    }

    public readonly struct OnNicknameOptionSelected : IEvent
    {
        public NicknameOption NicknameOption { get; }

        public OnNicknameOptionSelected(NicknameOption selectedOption)
        {
            NicknameOption = selectedOption;
        }
    }

    public readonly struct OnNameplateOptionSelected : IEvent
    {
        public NameplateOption NameplateOption { get; }

        public OnNameplateOptionSelected(NameplateOption selectedOption)
        {
            NameplateOption = selectedOption;
        }
    }
}
