/*
 * Cost categories None, Base, Graphics, Network, Physics and Additive, numbered 0 to 5 in that
 * order.
 */
namespace FG.Common.CMS
{
	public enum CostType
	{
		None, Base, Graphics, Network, Physics, Additive
	}
}
