using UnityEngine;

/// <summary>
///     For using [Flags]-style Enums with your inspector, rather than a Mask.
///     Use
///     [System.Flags]
///     enum Animal {
///     Cat = 1 << 0, // 0001
///     Dog = 1 << 3, // 1000
///     Bird = 1 << 2, // 0100
///     Cow = 1 << 1, // 0010
///     None = 0 // 0000
///     // etc
///     }
///     Then simply
///     [EnumFlags]
///     public Animal animal;
///     </summary>
public class EnumFlagsAttribute : PropertyAttribute { }
