/*
 * Makes SceImeDialogManager a Singleton subclass with no members of its own.
 */
using FG.Common;
using UnityEngine;

	public class SceImeDialogManager : MIVAREX.Utility.Singleton<SceImeDialogManager> {}
