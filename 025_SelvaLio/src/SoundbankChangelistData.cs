/*
 * Serializable pair of stream and changelist strings read from JSON.
 */
using System;

namespace SelvaLio
{
  [Serializable]
  public struct SoundbankChangelistData
  {
    public string stream;
    public string changelist;
  }
}
