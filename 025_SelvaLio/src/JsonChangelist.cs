/*
 * Loads changelist data from the fmodchangelist file in Unity's streaming assets folder.
 */
using System.IO;
using UnityEngine;

namespace SelvaLio
{
  public class JsonChangelist : JsonSourceTarget<SoundbankChangelistData>
  {
    public override string TargetPath => Path.Combine(Application.streamingAssetsPath, "fmodchangelist");
  }
}
