/*
 * Loads the GUID list from the fmodguids file in streaming assets.
 */
using System.IO;
using UnityEngine;

namespace SelvaLio
{
  public class JsonGuids : JsonSourceTarget<GuidDataWrapper>
  {
    public override string TargetPath => Path.Combine(Application.streamingAssetsPath, "fmodguids");
  }
}
