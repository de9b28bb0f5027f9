/*
 * Serializable record of one GUID entry, whose type string sets one of four category flags.
 */
using System;

namespace SelvaLio
{
  [Serializable]
  public struct GuidData
  {
    public string guid;
    public string type;
    public string name;
    public string path;

    public bool IsBus => type == "bus";
    public bool IsPort => type == "port";
    public bool IsEvent => type == "event";
    public bool IsSnapshot => type == "snapshot";
  }
}
