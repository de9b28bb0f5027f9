/*
 * Static field with a null initial value, so Awake creates no StringValue and the watermark skips
 * it.
 */
namespace BrisaRa
{
    public class BuildTypeWatermarkField : BaseBuildWatermarkField
    {
        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Static;

        protected override string GetInitialStringValue()
        {
            return null;
        }
    }
}
