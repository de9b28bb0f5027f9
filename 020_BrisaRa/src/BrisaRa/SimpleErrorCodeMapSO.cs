/*
 * ScriptableObject that maps EOS Result codes to simple numeric errors. The serialized int pairs
 * become a dictionary on the first lookup, and the array is then released.
 */
using System.Collections.Generic;
using Epic.OnlineServices;
using UnityEngine;

namespace BrisaRa
{
    public class SimpleErrorCodeMapSO : ScriptableObject
    {
        [System.Serializable]
        public struct ErrorCodeMap
        {
            public int      EosResult;
            public uint SimpleError;
        }

        [SerializeField]
        private ErrorCodeMap[] _errorCodeMaps;

        private Dictionary<Result, uint> _errorCodeDict;

        private void Load()
        {
            // Later calls reuse the dictionary that is already built.
            if (_errorCodeDict != null)
                return;

            _errorCodeDict = new Dictionary<Result, uint>(_errorCodeMaps.Length);

            for (int i = 0, length = _errorCodeMaps.Length; i < length; i++)
            {
                ErrorCodeMap map = _errorCodeMaps[i];
                Result eosResult = (Result)map.EosResult;
                // Uses indexer assignment, so a repeated EosResult keeps the last entry instead of
                // throwing.
                _errorCodeDict[eosResult] = map.SimpleError;
            }

            // _errorCodeDict is a copy of the original one, the reference to the array will not be used in future, hence releasing.
            _errorCodeMaps = null;
        }

        public bool TryGetSimpleError(Result eosResult, out uint simpleError)
        {
            Load();
            // Returns false, with simpleError set to 0, for a result that has no mapping.
            return _errorCodeDict.TryGetValue(eosResult, out simpleError);
        }
    }
}
