using FG.Common;
using Rennelor.Tools.MVVM;

/// <summary>
/// Pool of the item view models a pooled scroll layout shows. An item is active only while handed
/// out; items the pool did not spawn are destroyed when returned.
/// </summary>
public class LoopScrollPooler : UnityObjectPool<ViewModel>
{
    public ViewModel GetObject()
    {
        return Get();
    }

    public void ReturnObject(ViewModel viewModel)
    {
        Return(viewModel);
    }

    protected override void PrepareObjectForUse(ViewModel viewModel)
    {
        viewModel.gameObject.SetActive(true);
    }

    protected override void PrepareObjectForStorage(ViewModel viewModel)
    {
        viewModel.gameObject.SetActive(false);
    }
}
