/*
 * View model that holds a code string, reformats it into a fixed block layout, and exposes it for
 * binding. SetData only acts on string data, and any other data leaves Code unchanged.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    public class CodeViewModel : ViewModel
    {
        private string _code;

        [SerializeField]
        protected int _blocksOfCode = 3;
        [SerializeField]
        protected int _charactersPerBlock = 4;
        [SerializeField]
        protected char _separatorCharacter = '-';
        protected int MaxSeparatorCharacters => _blocksOfCode - 1;
        /// <summary>
        /// There is one separator between each pair of blocks. With the defaults this gives 3 * 4 +
        /// 2 = 14 characters.
        /// </summary>
        protected int CharacterLimit => _blocksOfCode * _charactersPerBlock + MaxSeparatorCharacters;

        public string Code
        {
            get => _code;
            set
            {
                 // PropertyChanged is raised only on a real change, so setting the same code again
                 // does not refresh bindings.
                 if(_code != value)
                {
                    _code = value;
                    RaisePropertyChanged();
                }
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            if (data is string codeString)
            {
                Code = SanitizeCode(codeString);
            }
        }

        protected string SanitizeCode(string codeString)
        {
            return CodeUtils.SanitizeCode(codeString, _blocksOfCode, _charactersPerBlock, _separatorCharacter);
        }
    }
}
