using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.UI
{
    public class MvvmBindingTests
    {
        public class PlayerCardViewModel : ViewModel
        {
            private int _score;
            public int Score { get => _score; set { _score = value; RaisePropertyChanged(nameof(Score)); } }

            // Like the game's view models, data handed over before the bindings start raises nothing.
            public override void SetData(object data) => _score = (int)data;

            private float _progress;
            public float Progress { get => _progress; set { _progress = value; RaisePropertyChanged(nameof(Progress), value); } }

            private bool _muted;
            public bool Muted { get => _muted; set { _muted = value; RaisePropertyChanged(nameof(Muted)); } }

            // Set-only, as some of the game's view models are: the raised value is all a binding gets.
            public bool Visible { set { RaisePropertyChanged(nameof(Visible), value, true); } }

            private string _title;
            public string Title { get => _title; set { _title = value; RaisePropertyChangedDeferred(nameof(Title)); } }
        }

        public class RosterViewModel : ViewModel
        {
            public System.Collections.IEnumerable Cards { get; set; }
        }

        private static T Bind<T>(GameObject parent, string name, string property) where T : PropertyBinding
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            var binding = go.AddComponent<T>();
            Fields.Set(binding, "_sourcePropertyName", property);
            // The engine's serializer leaves an empty adapter list, never a missing one.
            Fields.Set(binding, "_dataAdapterWrapper", new PropertyBinding.DataAdapterWrapper { adapters = new DataAdapterBase[0] });
            return binding;
        }

        private static PropertyToPropertyBinding BindMember(GameObject parent, string property, Component target, string member, params DataAdapterBase[] adapters)
        {
            var binding = target.gameObject.AddComponent<PropertyToPropertyBinding>();
            target.transform.SetParent(parent.transform);
            Fields.Set(binding, "_sourcePropertyName", property);
            Fields.Set(binding, "_destination", new PropertyToMemberBinding.Destination { instance = target, member = member });
            Fields.Set(binding, "_dataAdapterWrapper", new PropertyBinding.DataAdapterWrapper { adapters = adapters });
            return binding;
        }

        [Fact]
        public void ViewModelChangesReachTextFillToggleAndVisibility()
        {
            var root = new GameObject("card");
            var vm = root.AddComponent<PlayerCardViewModel>();
            vm.SetData(3);

            var format = ScriptableObject.CreateInstance<ToStringWithFormatDataAdapter>();
            format.format = "{0} pts";
            var text = new GameObject("score").AddComponent<Text>();
            BindMember(root, nameof(PlayerCardViewModel.Score), text, "text", format);
            var toggle = new GameObject("mute").AddComponent<Toggle>();
            BindMember(root, nameof(PlayerCardViewModel.Muted), toggle, "isOn");
            var fill = Bind<ImageFillBinding>(root, "bar", nameof(PlayerCardViewModel.Progress)).GetComponent<Image>();
            var group = Bind<CanvasGroupToggleVisibilityBinding>(root, "panel", "Visible").GetComponent<CanvasGroup>();
            group.interactable = true;

            EngineLoop.RunFrames(1);
            // Bound at Start: each binding gets the current value at once.
            Assert.Equal("3 pts", text.text);

            vm.Score = 12;
            vm.Progress = 1.5f;
            vm.Muted = true;
            vm.Visible = false;
            Assert.Equal("12 pts", text.text);
            Assert.Equal(1f, fill.fillAmount);
            Assert.True(toggle.isOn);
            Assert.Equal(0f, group.alpha);
            Assert.False(group.interactable);

            vm.Progress = 0.25f;
            vm.Visible = true;
            Assert.Equal(0.25f, fill.fillAmount);
            Assert.Equal(1f, group.alpha);
            Assert.True(group.interactable);
        }

        [Fact]
        public void GroupHiddenTwiceIsUsableAgainWhenShown()
        {
            var root = new GameObject("card");
            var vm = root.AddComponent<PlayerCardViewModel>();
            var group = Bind<CanvasGroupToggleVisibilityBinding>(root, "panel", "Visible").GetComponent<CanvasGroup>();
            group.interactable = true;
            group.blocksRaycasts = true;
            EngineLoop.RunFrames(1);

            vm.Visible = false;
            vm.Visible = false;
            vm.Visible = true;
            Assert.Equal(1f, group.alpha);
            Assert.True(group.interactable);
            Assert.True(group.blocksRaycasts);
        }

        [Fact]
        public void IntScoreTweensAFloatFill()
        {
            var root = new GameObject("card");
            var vm = root.AddComponent<PlayerCardViewModel>();
            var fill = new GameObject("bar").AddComponent<Image>();
            fill.transform.SetParent(root.transform);
            var tween = fill.gameObject.AddComponent<PropertyToPropertyInterpolateBinding>();
            Fields.Set(tween, "_sourcePropertyName", nameof(PlayerCardViewModel.Score));
            Fields.Set(tween, "_destination", new PropertyToMemberBinding.Destination { instance = fill, member = "fillAmount" });
            Fields.Set(tween, "_dataAdapterWrapper", new PropertyBinding.DataAdapterWrapper { adapters = new DataAdapterBase[0] });
            Fields.Set(tween, "_durationInSeconds", 0.1f);
            EngineLoop.RunFrames(30);
            Assert.Equal(0f, fill.fillAmount);

            vm.Score = 1;
            EngineLoop.RunFrames(30);
            Assert.Equal(1f, fill.fillAmount);
        }

        [Fact]
        public void DeferredChangeArrivesAtLateUpdate()
        {
            var root = new GameObject("card");
            var vm = root.AddComponent<PlayerCardViewModel>();
            var text = new GameObject("title").AddComponent<Text>();
            BindMember(root, nameof(PlayerCardViewModel.Title), text, "text");
            EngineLoop.RunFrames(1);

            vm.Title = "first";
            vm.Title = "second";
            Assert.Null(text.text);
            EngineLoop.RunFrames(1);
            Assert.Equal("second", text.text);
        }

        [Fact]
        public void BindingChecksTheAdapterChainAndFindsTheNearestViewModel()
        {
            var root = new GameObject("outer");
            var outer = root.AddComponent<PlayerCardViewModel>();
            var inner = new GameObject("inner");
            inner.transform.SetParent(root.transform);
            var innerVm = inner.AddComponent<PlayerCardViewModel>();

            // An int property cannot be written into a string without an adapter.
            var text = new GameObject("score").AddComponent<Text>();
            var bad = BindMember(root, nameof(PlayerCardViewModel.Score), text, "text");
            Assert.Throws<Binding.BindingException>(() => bad.Bind());
            Assert.False(bad.IsBound);

            var fill = Bind<ImageFillBinding>(inner, "bar", nameof(PlayerCardViewModel.Progress)).GetComponent<Image>();
            fill.GetComponent<ImageFillBinding>().Bind();
            outer.Progress = 0.9f;
            innerVm.Progress = 0.4f;
            Assert.Equal(0.4f, fill.fillAmount);

            var missing = Bind<ActiveBinding>(inner, "nothing", "NoSuchProperty");
            Assert.Throws<Binding.BindingException>(() => missing.Bind());
        }

        // A list bound with a pool made ahead (its views already under the pool's parent): its items are shown in the
        // pooled views, and no view is made from the prefab.
        [Fact]
        public void CollectionWithAPreallocatedPoolShowsItsItemsInThePooledViews()
        {
            var root = new GameObject("roster");
            root.AddComponent<RosterViewModel>().Cards = new[] { 1, 2 };
            var pool = new GameObject("pool");
            var pooled = new[] { new GameObject("first").AddComponent<PlayerCardViewModel>(), new GameObject("second").AddComponent<PlayerCardViewModel>() };
            foreach (var card in pooled)
            {
                card.transform.SetParent(pool.transform);
                card.gameObject.SetActive(false);
            }
            var prefab = new GameObject("card");
            prefab.SetActive(false);
            var host = new GameObject("cards");
            host.SetActive(false);
            host.transform.SetParent(root.transform);
            var list = host.AddComponent<CollectionBinding>();
            Fields.Set(list, "_sourcePropertyName", nameof(RosterViewModel.Cards));
            Fields.Set(list, "_dataAdapterWrapper", new PropertyBinding.DataAdapterWrapper { adapters = new DataAdapterBase[0] });
            Fields.Set(list, "_prefab", prefab.AddComponent<PlayerCardViewModel>());
            Fields.Set(list, "_disabledInstancesParent", pool.transform);
            Fields.Set(list, "_disabledInstancesParentBehaviour", CollectionBinding.DisabledInstancesParentBehaviour.StorePoolPreAllocated);

            host.SetActive(true);
            EngineLoop.RunFrames(5);

            Assert.True(list.IsCollectionReady);
            Assert.Equal(2, host.transform.childCount);
            Assert.All(pooled, card => Assert.Same(host.transform, card.transform.parent));
            Assert.Equal(new[] { 1, 2 }, System.Linq.Enumerable.Select(pooled, card => card.Score));
        }
    }
}
