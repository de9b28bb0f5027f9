/*
 * SetLod and SetLogicalLod each take a LodLevel, so an implementer can keep two separate tiers.
 */
namespace FG.Common.LODs
{
	public interface ILODSetter
	{
		void SetLod(LodLevel lod);

		void SetLogicalLod(LodLevel logicalLod);
	}
}
