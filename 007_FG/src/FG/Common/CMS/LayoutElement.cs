/*
 * Layout element names dive, grab and jump; they are lower case, so ToString returns them in lower
 * case.
 */
namespace FG.Common.CMS
{
	public enum LayoutElement
	{
		dive,  grab, jump
	}
}
