/*
 * Holds one Unity-serialized float for the CMS group "gameplay_values", tagged CMSDefault(0), with
 * a public setter.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
  [Serializable]
  [CMSGroup("gameplay_values", false)]
  public class GameplayValueSchema : CMSDataGroup
  {
    [SerializeField] float _value;
    [CMSField("value"), CMSDefault(0)]
    public float Value { get => _value; set => _value = value; }
  }
}
