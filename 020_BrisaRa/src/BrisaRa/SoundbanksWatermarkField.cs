/*
 * Dynamic field that loads changelist data asynchronously on Start and shows its stream and
 * changelist as audio info; until that finishes the field has no text.
 */
using System;

namespace BrisaRa
{
    public class SoundbanksWatermarkField : BaseBuildWatermarkField
    {
        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            UpdateStringValue();
        }

        private async void UpdateStringValue()
        {
            var data = await SelvaLio.Utils.LoadChangelistData();
            StringValue.Value = "Audio: " + data.stream + " : " + data.changelist;
        }
    }
}
