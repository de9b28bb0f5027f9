/*
 * Maps the CMS group "iaps" to a schema holding an integer read from "dailyspendincrease" and a
 * nested collection with a "product_id" string; IapsData keys these entries by string.
 */
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class IapsData : Dictionary<string, CMSIapsSchema> { }

    [CMSGroup("iaps")]
    public class CMSIapsSchema : CMSDataGroup
    {
        [CMSDefault(0), CMSField("dailyspendincrease")]
        public int Cost { get; private set; }

        [CMSField("egs")]
        public CMSEGSDataCollection EGS { get; private set; }
    }

    public class CMSEGSDataCollection : CMSDataCollection
    {
        [CMSField("product_id"), CMSDefault("")]
        public string ProductId { get; private set; }
    }

}
