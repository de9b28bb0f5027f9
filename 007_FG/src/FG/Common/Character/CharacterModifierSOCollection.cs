/*
 * Maps modifier IDs to modifier assets, building the table once in Awake, so that snapshot
 * handling can turn a received ID back into its asset; an unknown ID returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    public sealed class CharacterModifierSOCollection : Singleton<CharacterModifierSOCollection>
    {
        [SerializeField] private List<CharacterModifierSO>              _characterModifiers;
        private                  Dictionary<uint, CharacterModifierSO> _characterModifierById;

        private void Awake()
        {
            _characterModifierById = new Dictionary<uint, CharacterModifierSO>();
            for (int i = 0; i < _characterModifiers.Count; ++i)
            {
                // OnInitSetId only writes while the asset's ID is still 0, so a serialized nonzero
                // ID is kept; otherwise the list index becomes the ID, e.g. the third entry gets
                // 2.
                _characterModifiers[i].OnInitSetId((uint)i);
                _characterModifierById[_characterModifiers[i].ID] = _characterModifiers[i];
            }
        }

        public List<CharacterModifierSO> GetAllModifiers()
        {
            return _characterModifiers;
        }

        public CharacterModifierSO GetCharacterModifierById(uint id)
        {
            if (_characterModifierById.ContainsKey(id))
            {
                return _characterModifierById[id];
            }

            return null;
        }
    }
}
