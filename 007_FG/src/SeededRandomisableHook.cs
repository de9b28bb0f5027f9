/*
 * Forwards seeded randomisation to an ISeededRandomisable component on the same GameObject and
 * returns that component's result string; when none is found it logs a warning and returns the
 * same message instead.
 */
using FG.Common;
using UnityEngine;

public class SeededRandomisableHook : SeededRandomisable
{
    public override string HandleRandomisation(FGRandom rand)
    {
        ISeededRandomisable randomisable = GetComponent<ISeededRandomisable>();

        if (randomisable != null)
        {
            return randomisable.HandleRandomisation(rand);
        }
        else
        {
            Debug.LogWarning("[SeededRandomisableHook] No ISeededRandomisableComponent was found.", this);
            return $"[SeededRandomisableHook] No ISeededRandomisableComponent was found.";
        }
    }
}
