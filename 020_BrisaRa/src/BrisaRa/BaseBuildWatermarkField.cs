/*
 * Base for build watermark fields. On Awake a subclass supplies an initial string, and StringValue
 * is created only when that string is non-null or the field is Dynamic; static fields with a null
 * initial value keep StringValue null.
 */
using UniRx;
using UnityEngine;

namespace BrisaRa
{
    public abstract class BaseBuildWatermarkField : MonoBehaviour
    {
        public ReactiveProperty<string> StringValue { get; private set; }

        public abstract BuildWatermarkText.ValueType ValueType { get; }
        protected abstract string GetInitialStringValue();

        protected virtual void Awake()
        {
            var initialValue = GetInitialStringValue();

            if (initialValue != null || ValueType == BuildWatermarkText.ValueType.Dynamic)
            {
                StringValue = new ReactiveProperty<string>(initialValue);
            }
        }
    }
}
