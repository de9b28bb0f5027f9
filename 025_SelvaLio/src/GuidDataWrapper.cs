/*
 * Holds the GUID list as one field for JsonUtility to deserialize.
 */
using System;
using System.Collections.Generic;

namespace SelvaLio
{
  [Serializable]
  public struct GuidDataWrapper
  {
    public List<GuidData> guids;
  }
}
