/*
 * Lists the kinds of recorded edits. With no explicit values, Unset is 0 and the default, and
 * inserting a member renumbers every member after it.
 */
using FG.Common.CMS;
using BrisaRa;

namespace LevelEditor
{
    public enum RecordType
    {
        Unset,
        Unknown,
        Created,
        Transformed,
        Deleted,
        Cloned,
        Selected,
        Unselected,
        TriggerLinked,
        TriggerUnlinked,
        EditedParameters,
        Resized,
        DeleteFillet
    }
}
