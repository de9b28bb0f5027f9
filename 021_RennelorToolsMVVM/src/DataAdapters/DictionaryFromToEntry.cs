/*
 * Key/value pair that the dictionary adapters store in their serialized lists.
 */
using System;
using Rennelor.Tools.MVVM;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryFromToEntry<T, U>
    {
        public T key;
        public U value;
    }
}
