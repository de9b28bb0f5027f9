/*
 * Static field whose text is the assigned BuildInfo's ToString, or a fixed placeholder when none
 * is assigned, so it always gets a StringValue.
 */
using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    public class BuildInfoWatermarkField : BaseBuildWatermarkField
    {
        [DefaultToFirstInstance]
        [SerializeField] private BuildInfo _buildInfo;
        
        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Static;

        protected override string GetInitialStringValue()
        {
            return _buildInfo == null
                ? "(no build info)"
                : _buildInfo.ToString();
        }
    }
}
