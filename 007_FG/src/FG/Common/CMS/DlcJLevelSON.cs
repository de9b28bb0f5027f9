/*
 * Holds path, version and base strings for a CMS data collection, each in a Unity-serialized field
 * exposed through a property.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
  [Serializable]
  public class DlcJLevelSON : CMSDataCollection
  {
    [SerializeField] string _path;
    /// <summary>
    /// The CMSField key names the entry, and the private setter keeps outside code read-only.
    /// </summary>
    [CMSField("path")]
    public string Path { get { return _path; } private set { _path = value; } }

    [SerializeField] string _version;
    [CMSField("version")]
    public string Version { get { return _version; } private set { _version = value; } }

    [SerializeField] string _base;
    [CMSField("base")]
    public string Base { get { return _base; } private set { _base = value; } }
  }
}
