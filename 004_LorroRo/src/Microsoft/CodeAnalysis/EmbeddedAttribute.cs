/*
 * Declares an internal sealed attribute with only a parameterless constructor.
 */
namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : System.Attribute
  {
    public EmbeddedAttribute()
    {
    }
  }
}
