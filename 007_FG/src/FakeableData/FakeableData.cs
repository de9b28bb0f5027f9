using MIVAREX.Utility;
using System;

namespace FakeableData
{
    /// <summary>
    /// Holds real and fake values of T and returns one of them according to the mode set for its
    /// FakeableFeature.
    /// </summary>
    public abstract class FakeableData<T>
    {
        protected T _fakeData;

        protected T _data;

        protected bool _isFakeData;

        public bool IsReady = true;

        protected string ClassName => GetType().Name;

        public FakeableData()
        {
            // The mode is read from FakeableDataManager before the default fake data is set, so it
            // is fixed from construction on.
            InitFakeableFeatureData();
            SetFakeData(DefaultFakeData());
            RegisterEvents();
        }

        public FakeableData(T realData)
        {
            // Real data is stored first; the rest of the setup matches the parameterless
            // constructor.
            SetData(realData);
            InitFakeableFeatureData();
            SetFakeData(DefaultFakeData());
            RegisterEvents();
        }

        /// <summary>
        /// Deregistration runs only when the finalizer runs, so until garbage collection the
        /// broadcaster can keep calling the handler.
        /// </summary>
        ~FakeableData()
        {
            UnregisterEvents();
        }

        /// <summary>
        /// Sets API data
        /// </summary>
        public void SetData(T data)
        {
            _data = data;
        }

        /// <summary>
        /// Returns API or fake data depending on <see cref="_isFakeData"/>
        /// </summary>
        public T GetData()
        {
            if (_isFakeData)
            {
                return _fakeData;
            }
            return _data;
        }

        /// <summary>
        /// If local data is possibly not loaded when requesting then this should be overriden so the data getter can do an API call to get the data if needed. Or if no API call is needed but processing time is needed then override this and do it here.
        /// </summary>
        /// <param name="whenReady"></param>
        public virtual void GetData(System.Action<T> whenReady)
        {
            whenReady.Invoke(GetData());
        }

        /// <summary>
        /// Sets FakeableDataManager data
        /// </summary>
        public void SetFakeData(T fakeData)
        {
            _fakeData = fakeData;
        }

        /// <summary>
        /// Resets wich data to be returned from the GetData()
        /// </summary>
        public void SetDataMode(bool isFakeData)
        {
            _isFakeData = isFakeData;
            LogDataModeState();
        }

        private void LogDataModeState()
        {
            string logMessage = $"Fakeable Data from {ClassName} ";
            if (_isFakeData)
            {
                logMessage += "is now using Fake Data!";
            }
            else
            {
                logMessage += "is now using Real Data!";
            }
            GDbg.DebugLog(logMessage);
        }

        private void RegisterEvents()
        {
            Events.Broadcaster.Instance.Register<SwapFakeableDataModeEvent>(OnSwapFakeableDataModeEventHandler);
        }

        private void UnregisterEvents()
        {
            Events.Broadcaster.Instance.Deregister<SwapFakeableDataModeEvent>(OnSwapFakeableDataModeEventHandler);
        }

        private void OnSwapFakeableDataModeEventHandler(SwapFakeableDataModeEvent evt)
        {
            if (evt != null)
            {
                // Only swap events for this instance's own feature change its mode.
                if (FakeableFeature() == evt.FakeableFeature)
                {
                    SetDataMode(evt.UsingFakeData);
                }
            }
        }

        private void InitFakeableFeatureData()
        {
            bool isFakeableFeatureUsingFakeData = Singleton<FakeableDataManager>.Instance.IsFakeableFeatureUsingFakeData(FakeableFeature());
            SetDataMode(isFakeableFeatureUsingFakeData);
        }

        public abstract T DefaultFakeData();
        protected abstract FakeableDataManager.FakeableFeature FakeableFeature();
    }
}
