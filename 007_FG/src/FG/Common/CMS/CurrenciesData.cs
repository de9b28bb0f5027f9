/*
 * Maps string keys to Currencies entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CurrenciesData : Dictionary<string, Currencies>
    {

    }
}
