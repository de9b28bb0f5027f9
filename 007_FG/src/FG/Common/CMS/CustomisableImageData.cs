/*
 * A dictionary of customisable image groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CustomisableImageData : Dictionary<string, CMSStoreSymphonyCustomisableImageSchema>
    {
    }
}
