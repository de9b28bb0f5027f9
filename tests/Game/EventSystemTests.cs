/*
 * Exercises the event system end to end. Handlers registered through EventSystem.Instance and
 * through Broadcaster.Instance receive the same broadcasts, in registration order. The tests cover
 * four areas: the fakeable-data mode swap as seen by the manager and by data objects,
 * deregistration by handle and by delegate, asset-backed data that needs engine frames to deliver,
 * and the stat tracker's counting across several listeners.
 */
using System.Collections.Generic;
using Events;
using FakeableData;
using MIVAREX.Utility;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class EventSystemTests
    {
        /// <summary>
        /// Fakeable string for the Fraggle feature: it returns "real" in real-data mode and "fake"
        /// in fake mode, as the first test's assertions show.
        /// </summary>
        private class FakeableName : FakeableData<string>
        {
            public FakeableName() : base("real") { }
            public override string DefaultFakeData() => "fake";
            protected override FakeableDataManager.FakeableFeature FakeableFeature() => FakeableDataManager.FakeableFeature.Fraggle;
        }

        [Fact]
        public void BroadcastReachesSubscribersInOrderAndNotAfterDeregister()
        {
            // Clears saved preferences so state stored by earlier runs cannot change the mode the
            // assertions expect.
            PlayerPrefs.DeleteAll();
            var seen = new List<string>();
            var feature = FakeableDataManager.FakeableFeature.Fraggle;
            // Registered before the manager exists: sees the manager's state before its own handler ran.
            EventSystem.Handle before = EventSystem.Instance.Register<SwapFakeableDataModeEvent>(
                e => seen.Add("before:" + Singleton<FakeableDataManager>.Instance.IsFakeableFeatureUsingFakeData(feature)));
            FakeableDataManager manager = new GameObject("fakeable").AddComponent<FakeableDataManager>();
            Assert.Same(manager, Singleton<FakeableDataManager>.Instance);
            var name = new FakeableName();
            Broadcaster.Instance.Register<SwapFakeableDataModeEvent>(
                e => seen.Add("after:" + manager.IsFakeableFeatureUsingFakeData(feature) + ":" + name.GetData()));

            Broadcaster.Instance.Broadcast(new SwapFakeableDataModeEvent(true, feature));
            // The first handler saw the manager before it switched. The later handler saw it
            // switched, and saw the data object already returning its fake value.
            Assert.Equal(new[] { "before:False", "after:True:fake" }, seen);

            // The destroyed manager deregisters: a later swap reaches the data but no longer the manager.
            EventSystem.Instance.Deregister(before);
            // Destroying the manager removes its subscription but not the test's second handler.
            // That handler still reports True, the manager's last state, while the data switches
            // back to real.
            Object.DestroyImmediate(manager.gameObject);
            seen.Clear();
            Broadcaster.Instance.Broadcast(new SwapFakeableDataModeEvent(false, feature));
            Assert.Equal(new[] { "after:True:real" }, seen);
        }

        [Fact]
        public void DeregisteringAnUnknownOrEmptyHandleLeavesOthersSubscribed()
        {
            var system = new EventSystem();
            int calls = 0;
            System.Action<SwapFakeableDataModeEvent> handler = _ => calls++;
            system.Register(handler);
            // A fresh lambda is a different delegate, so this removal matches nothing and the
            // counting handler stays.
            system.Deregister<SwapFakeableDataModeEvent>(_ => { });
            // A null handle is accepted and removes nothing.
            system.Deregister((EventSystem.Handle?)null);
            system.RaiseEvent(new SwapFakeableDataModeEvent(true, FakeableDataManager.FakeableFeature.None));
            Assert.Equal(1, calls);
            // Removing by the same delegate instance unsubscribes it, so the second raise leaves
            // calls at 1.
            system.Deregister(handler);
            system.RaiseEvent(new SwapFakeableDataModeEvent(true, FakeableDataManager.FakeableFeature.None));
            Assert.Equal(1, calls);
        }

        private class FakeableNameSO : FakeableDataSO<string> { }

        /// <summary>
        /// Variant tied to an owner MonoBehaviour and backed by a FakeableNameSO asset type. No
        /// such asset is created here.
        /// </summary>
        private class LoadedFakeableName : FakeableData<string, FakeableNameSO>
        {
            public LoadedFakeableName(MonoBehaviour owner) : base("real", owner) { }
            public override string DefaultFakeData() => "fake";
            protected override FakeableDataManager.FakeableFeature FakeableFeature() => FakeableDataManager.FakeableFeature.Fraggle;
        }

        private class Owner : MonoBehaviour { }

        // Data whose fake asset is missing from the content hands its real data over in real-data mode.
        [Fact]
        public void RealDataIsHandedOverWhenTheFakeAssetIsMissing()
        {
            var owner = new GameObject("owner").AddComponent<Owner>();
            try
            {
                var name = new LoadedFakeableName(owner);
                Broadcaster.Instance.Broadcast(new SwapFakeableDataModeEvent(false, FakeableDataManager.FakeableFeature.Fraggle));
                string got = null;
                // The data arrives through a callback rather than a return value, so it is read
                // only after frames run.
                name.GetData(data => got = data);
                // Five engine frames give the load time to finish and the callback time to fire.
                EngineLoop.RunFrames(5);
                Assert.Equal("real", got);
            }
            finally
            {
                // Destroying the owner in finally keeps it from outliving a failed assertion.
                Object.DestroyImmediate(owner.gameObject);
            }
        }

        private struct Jumped : IEvent { }

        [Fact]
        public void StatTrackerCountsEachEventOnceForTwoListenersAndATrackerAndStopsWithTheLast()
        {
            var tracker = new StatTracker();
            var counts = new List<int>();
            StatTracker.StatEventHandle first = tracker.RegisterListener<Jumped>(e => counts.Add(e.Count));
            StatTracker.StatEventHandle second = tracker.RegisterListener<Jumped>(e => counts.Add(e.Count));
            EventSystem.Handle tracked = tracker.TrackEvent<Jumped>();
            Broadcaster.Instance.Broadcast(new Jumped());
            // One broadcast reaches three registrations yet is counted once, so both listeners see
            // Count 1.
            Assert.Equal(new[] { 1, 1 }, counts);
            tracker.Deregister(first);
            tracker.Deregister(tracked);
            Broadcaster.Instance.Broadcast(new Jumped());
            // With the first listener and the tracker handle gone, the remaining listener still
            // counts, giving 2.
            Assert.Equal(new[] { 1, 1, 2 }, counts);
            tracker.Deregister(second);
            Broadcaster.Instance.Broadcast(new Jumped());
            // Once the last registration is gone, the third broadcast is not counted and the stat
            // stays at 2.
            Assert.Equal(2, tracker.GetStat<Jumped>());
        }
    }
}
