/*
 * Holds one networked copy of a character's modifier states in a fixed array of 16 preallocated
 * entries, split into up to two scopes whose counts live in numModifiersAtScope. Scope 0's
 * modifiers come first in the array and scope 1's follow, so a scope starts at the sum of the
 * counts before it. Serialize writes a byte mask of the non-empty scopes, then each such scope's
 * count and entries. Deserialize reads the same layout back into the existing entries, and
 * NetworkSnapshotCopyTo copies the used prefix into another snapshot. Refurbish marks the snapshot
 * unused without freeing anything.
 */
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public sealed class CharacterModifiersSnapshot
    {
        /// <summary>
        /// Shared by all scopes. Entries past the summed scope counts hold stale data, and
        /// serialization and copying do not read them.
        /// </summary>
        public readonly CharacterModifierState[] modifiers;
        public readonly int[] numModifiersAtScope;
        
        public const int MaxModifierScopes = 2;
        public const int MaxModifiersPerScope = 8;
        public const int MaxModifiersInCollection = 16;
        
        /// <summary>
        /// Deserialize sets it and NetworkSnapshotCopyTo copies it; Serialize does not look at it.
        /// </summary>
        public bool IsValid = false;

        public CharacterModifiersSnapshot()
        {
            // Every entry is created up front, so Deserialize and CopyTo fill existing objects
            // instead of allocating one per snapshot.
            modifiers = new CharacterModifierState[MaxModifiersInCollection];

            for (int index = 0; index < MaxModifiersInCollection; index++)
            {
                modifiers[index] = new CharacterModifierState();
            }

            numModifiersAtScope = new int[MaxModifierScopes];
        }
        
        public void Refurbish()
        {
            IsValid = false;
            // Only the counts are zeroed; the modifier entries keep their old values and are
            // simply treated as unused.
            System.Array.Clear(numModifiersAtScope, 0, MaxModifierScopes);
        }

        public void Serialize(NetworkWriter writer)
        {
            byte scopesWithModifiersBitMask = 0;
            MIVAREX.Utility.GDbg.assert(!(MaxModifierScopes > 8), "An assumption was made that we will have no more then 8 depth in modifier manager scopes. isScopedSerialised will need to be changed to a larger type to support more scopes.");
            for (byte scopeIndex = 0; scopeIndex < numModifiersAtScope.Length; scopeIndex++)
            {
                if (numModifiersAtScope[scopeIndex] > 0)
                {
                    int scopeMask = 1 << scopeIndex;
                    // For counts {3, 0} the mask becomes 0b01; for {0, 2} it becomes 0b10.
                    scopesWithModifiersBitMask = (byte) (scopesWithModifiersBitMask | scopeMask);
                }
            }
            
            MIVAREX.Utility.GDbg.assert(!((uint) ushort.MaxValue < (uint) MaxModifiersPerScope), "An assumption was made that there will be no more the 65535 modifers at any single scope. If this is no longer true then firstly, WOW, secondly increase the number");
            writer.Write(scopesWithModifiersBitMask);
            // Runs across scopes, so with counts {3, 2} scope 0 writes entries 0-2 and scope 1
            // writes entries 3-4.
            int serialisedIndex = 0;
            for (byte scopeIndex = 0; scopeIndex < numModifiersAtScope.Length; scopeIndex++)
            {
                if (numModifiersAtScope[scopeIndex] != 0)
                {
                    int readLength = numModifiersAtScope[scopeIndex];
                    // An empty scope writes nothing, not even a zero count; the mask tells the
                    // reader which counts follow.
                    writer.Write((ushort) readLength);
                    for (int modifierInScopeIndex = 0; modifierInScopeIndex < readLength; modifierInScopeIndex++)
                    {
                        modifiers[serialisedIndex++].Serialise(writer);
                    }
                }
            }
        }

        public void Deserialize(NetworkReader reader)
        {
            IsValid = true;
            int destinationArrayIndex = 0;
            byte scopesWithModifiersBitMask = reader.ReadByte();
            // Bits for scope indices 2 and above are ignored. A scope whose bit is clear is
            // skipped, and its count keeps whatever value it had before the call.
            for (int scopeIndex = 0; scopeIndex < MaxModifierScopes; scopeIndex++)
            {
                if ((scopesWithModifiersBitMask & 1 << scopeIndex) != 0)
                {
                    int modifierCount = reader.ReadUInt16();
                    // Checks the count against the space left in the array. After 10 modifiers in
                    // scope 0, a scope 1 count of 7 exceeds 16 - 10 = 6 and is rejected.
                    if (modifierCount > MaxModifiersInCollection - destinationArrayIndex)
                    {
                        // Resets validity and counts before throwing, so the snapshot is not left
                        // marked valid with a partly filled scope.
                        Refurbish();
                        throw new System.IO.InvalidDataException("Character modifier snapshot holds more modifiers than the collection can store.");
                    }
                    numModifiersAtScope[scopeIndex] = modifierCount;
                    for (int modifierInScopeIndex = 0; modifierInScopeIndex < numModifiersAtScope[scopeIndex]; modifierInScopeIndex++)
                    {
                        modifiers[destinationArrayIndex++].Deserialize(reader);
                    }
                }
            }
        }
        
        public void NetworkSnapshotCopyTo(CharacterModifiersSnapshot state)
        {
            state.IsValid = IsValid;
            // Only the first modifiersInUse entries are copied; counts {3, 2} copy entries 0-4.
            // The target's later entries keep their previous contents.
            int modifiersInUse = 0;
            for (int index = 0; index < numModifiersAtScope.Length; ++index)
            {
                state.numModifiersAtScope[index] = numModifiersAtScope[index];
                modifiersInUse += state.numModifiersAtScope[index];
            }
            for (int index = 0; index < modifiersInUse; ++index)
                modifiers[index].CopyTo(state.modifiers[index]);
        }
    }
}
