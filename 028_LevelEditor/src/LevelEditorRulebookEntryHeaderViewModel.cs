/*
 * Rulebook entry with no behaviour beyond the base entry: name, selection and prompts.
 */
using UnityEngine;

public class LevelEditorRulebookEntryHeaderViewModel : LevelEditorRulebookEntryBaseViewModel<RulebookMenuContentHeader>
{
}
