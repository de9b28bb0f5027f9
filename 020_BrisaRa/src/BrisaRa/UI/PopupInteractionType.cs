/*
 * Popup interaction kinds in one enum, with Error as the default zero value. The values are
 * implicit, so inserting or reordering members shifts the numbers of those after them.
 */
namespace BrisaRa.UI
{
    public enum PopupInteractionType
    {
        Error,
        Warning,
        Info,
        Query,
        None,
        OneButton,
        Standard,
        Immediate,
        Never,
        Exclusive,
        Exclusive_DismissesWhenShown,
        DoesNotDismissOtherPopups,
        NonInteractive,
        Blocking_UserPrompt,
        Priority_Short
    }
}
