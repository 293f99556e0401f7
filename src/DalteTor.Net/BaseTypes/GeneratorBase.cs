using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using DalteTor.Net.AllFrames; 
using DalteTor.Net.ColorImage; 
using DalteTor.Net.Exceptions; 

using DalteTor.Net.Interop.Manager;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;
namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// Owns the engine connection and one background thread that copies engine data into the
    /// streamers and raises their events oldest frame first; the streaming policy read at
    /// Initialize picks a push thread or a polling thread.
    /// </summary>
    public abstract class GeneratorBase : InteropSyncBase, IGenerator
    {
        #region Protected enum definition
        /// <summary>
        /// Generator states used for getting the right semantic of Init(), Start(), Reset() and Stop() functions
        /// </summary>
        protected enum GeneratorState
        {
            Idle,
            Initialized,
            Resumed,
            Started
        }
        #endregion
        #region Consts
        /// <summary>
        /// The pool depth
        /// </summary>
        const int CACHE_POOL_DEPTH = 2;
        /// <summary>
        /// Polling interval for the background thread procedure.
        /// </summary>
        const int POLLING_INTERVAL = 20;
        #endregion
        #region Events
        
        /// <summary>
        /// Sent every time a complete <see cref="ColorImage"/> is set use the <see cref="ColorImageFrameReadyEventArgs.OpenFrame"/> in order to access the frame data.
        /// </summary>
        /// <remarks>
        /// Also see <see cref="AllFramesReady"/>.
        /// </remarks>
        /// <remarks>
        /// Once this event was handled, the application will block until the handler is returned. Use VERY quick handlers and save heavy stuff to be done in another thread. 
        /// </remarks>
        public event EventHandler<ColorImageFrameReadyEventArgs> ColorImageFrameReady
        {
            add
            {
                ColorImageStreamer.Handler.AddHandler(value);
                ColorImageStreamer.Stream.Enable();
            }
            remove
            {
                ColorImageStreamer.Handler.RemoveHandler(value);
                // The check and the disable run under the write lock, so they cannot interleave
                // with Initialize, Shutdown, Start, Stop or Reset.
                using(EnterWriteLock())
                {
                    if (!ColorImageStreamer.HasInvocations)
                    {
                        ColorImageStreamer.Stream.Disable();
                    }
                }
            }
        }

        #endregion

        #region Public Methods
        public bool IsInitialized
        {
            get
            {
                // Any state but Idle counts, including Started and Resumed.
                return !GeneratorState.Idle.Equals(_state);
            }
        }

        public void Initialize(PlatformType platformType)
        {
            // create default ImageInfo
            var imageInfo = new ImageInfo(ImageResolution.Resolution640x480, ImageInfo.ImageFormat.RGB888);
            // Uses a 640x480 RGB888 image as the color stream default.
            Initialize(platformType, imageInfo);
        }
        /// <summary>
        /// Initializes the DalteTor engine.
        /// </summary>
        /// <param name="platformType">The platform type.</param>
        /// <param name="imageInfo">The image information used by ColorImage stream.</param>
        /// <remarks>
        /// Initialize creates the Dll Client. 
        /// </remarks>
        /// <exception cref="GenericEngineErrorException"/>
        public void Initialize(PlatformType platformType, ImageInfo imageInfo)
        {
            (_colorImageStreamer.Stream as IImageStream).StreamImageInfo = imageInfo;
            // The image info must be set before RequestEngineRunning, because Init reads it from
            // the color stream.
            DalteTor.Net.Patterns.SingletonBase<Properties>.Instance.Platform = platformType;
            // Does nothing when not Idle, so a second Initialize neither reinitializes the engine
            // nor changes the thread's policy.
            RequestEngineRunning(true, RuntimeProperties.StreamingPolicy);
        }
        /// <summary>
        /// Shutdowns the DalteTor engine.
        /// </summary>
        /// <remarks>
        /// Shutdown releases the Dll Client.
        /// </remarks>
        /// <exception cref="GenericEngineErrorException"/>
        public void Shutdown()
        {
            // The policy argument is not used when disabling.
            RequestEngineRunning(false, StreamingPolicy.PUSH);
        }

        /// <summary>
        /// Fires every time a complete frame is ready.
        /// you need to use the ColorImageFrameReady and/or other streams using specific frame types (i.g. UserFrames)
        /// </summary>
        public event EventHandler<AllFramesReadyEventArgs> AllFramesReady
        {
            add
            {
                _allFramesStreamer.Handler.AddHandler(value);

                // allFramesReady event will generate a frame on all internal streams
                foreach (
                    IStreamer<FrameKey> streamer in _streamers)
                {
                    // Every streamer is marked as internally used and enabled, so each stream
                    // keeps producing frames for the combined event even without its own handlers.
                    streamer.HasInternalInvocations = true;
                    streamer.Stream.Enable();
                }
            }
            remove
            {
                _allFramesStreamer.Handler.RemoveHandler(value);
                using (EnterWriteLock())
                {
                    foreach (
                        IStreamer<FrameKey> streamer in _streamers)
                    {
                        streamer.HasInternalInvocations = false;
                        // A stream is disabled only when no other handler still uses it.
                        if (!streamer.HasInvocations)
                        {
                            streamer.Stream.Disable();
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (CommonDisposeLock)
            {
                // Repeat calls return here, so handlers are disposed and the engine is shut down
                // once.
                if (IsDisposed)
                {
                    return;
                }
                using (EnterWriteLock())
                {
                    _allFramesStreamer.Handler.Dispose();
                    ColorImageStreamer.Handler.Dispose();

                    // Shutdown also joins the background thread before IsDisposed is set.
                    if (IsInitialized)
                    {
                        Shutdown();
                    }
                    IsDisposed = true;
                }
                CommonInitializeLock.Dispose();
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Runs the main polling background thread procedure.
        /// </summary>
        /// <param name="data">The ManualResetEvent to signal thread exit with.</param>
        private void MainPollingBackgroundThreadProc(object data)
        {
            // The thread owns the kill event and disposes it on exit; InternalShutdown only sets
            // it.
            using (var hKillThread = (ManualResetEvent)data)
            {
                // Which streams may fetch in this pass; refreshed every pass so enabling,
                // disabling and handler changes take effect.
                var isSignaledDic = new Dictionary<IStream, bool>();
                while (true)
                {
                    if (hKillThread.WaitOne(0))
                    {
                        break;
                    }
                    foreach (IStreamer<FrameKey> streamer in _streamers)
                    {
                        if (streamer.Stream != null && streamer.Stream.IsEnabled && streamer.HasInvocations)
                        {
                            isSignaledDic[streamer.Stream] = true;
                        }
                        else
                        {
                            isSignaledDic[streamer.Stream] = false;
                        }
                    }
                    // A fixed 20 ms pause per pass, so the cache is read at most about 50 times a
                    // second.
                    Thread.Sleep(POLLING_INTERVAL);
                    // False when no data was received; nothing is fetched or raised in that pass.
                    if (OnCallBackBase(hKillThread)) // DALTETOR specific OnCallBack
                    {
                        int controlCounter = 0, notReadyCounter = 0;
                        bool isFrameCanBeReturned = true;

                        // Each round fetches new frames, then invokes the single oldest waiting
                        // frame; it ends when no frame waits.
                        while (isFrameCanBeReturned)
                        {
                            // release old frames for new coming ones
                            foreach (IStreamer<FrameKey> streamer in _streamers)
                            {
                                // A stream is fetched only when its last frame was already
                                // invoked, so a waiting frame is never overwritten.
                                if (isSignaledDic[streamer.Stream] && streamer.FrameHelper.IsReadyForSetArgs)
                                {
                                    // && binds tighter than ||, so each policy is paired with its
                                    // own signal: IsSignaled when polling, NextFrameEvent when
                                    // pushing.
                                    if (RuntimeProperties.StreamingPolicy == StreamingPolicy.POLL && streamer.Stream.IsSignaled
                                        || RuntimeProperties.StreamingPolicy == StreamingPolicy.PUSH && streamer.Stream.NextFrameEvent.WaitOne(0))
                                    {
                                        streamer.FetchFrame();
                                        // Cleared after the fetch so the same data is not fetched
                                        // again in the next round.
                                        streamer.Stream.IsSignaled = false;
                                        if (RuntimeProperties.StreamingPolicy == StreamingPolicy.PUSH)
                                        {
                                            streamer.Stream.NextFrameEvent.Reset();
                                        }
                                    }
                                }
                            }
                            // Start at the largest values so any waiting frame compares as older.
                            long minTimestamp = Int64.MaxValue;
                            FrameKey minFrameKey = new FrameKey { FrameNumberKey = Int64.MaxValue };
                            IFrameStateHelper<FrameKey> minFrameTimestampStreamer = null;

                            foreach (IStreamer<FrameKey> streamer in _streamers)
                            {
                                IFrameStateHelper<FrameKey> frameStateHelper = streamer.FrameHelper;
                                // Keeps the streamer whose waiting frame is oldest, so handlers
                                // run in timestamp order across streams.
                                if (frameStateHelper.IsCandidateForInvoke(minTimestamp,
                                    minFrameKey))
                                {
                                    minTimestamp = frameStateHelper.MostRecentTimestamp;
                                    minFrameKey = frameStateHelper.MostRecentFrameKey;
                                    minFrameTimestampStreamer = frameStateHelper;
                                }
                            }
                            if (minFrameTimestampStreamer != null)
                            {
                                if (RuntimeProperties.StreamingPolicy == StreamingPolicy.PUSH ||
                                    // when push - invoke whatever is ready
                                    controlCounter <= _streamers.Count) // when poll - allow only full set of new frames
                                {
                                    // Invoking frees this helper, so a later round can fetch its
                                    // stream again.
                                    minFrameTimestampStreamer.Invoke(this);
                                    notReadyCounter++;
                                }
                                else
                                {
                                    notReadyCounter = controlCounter;
                                    controlCounter = 0;
                                    isFrameCanBeReturned = false;
                                }
                            }
                            else
                            {
                                isFrameCanBeReturned = false;
                            }
                        }

                        // The combined event is raised at most once per pass, after all
                        // single-stream handlers of that pass.
                        if (_allFramesStreamer.HasInvocations)
                        {
                            var isFrameCreated = _allFramesStreamer.FetchFrame();
                            if (isFrameCreated)
                            {
                                _allFramesStreamer.Handler.Invoke(this,
                                                                  _allFramesStreamer.FrameHelper.ResetAndReturnArgs());
                            }
                            // Cleared whether or not a frame was created.
                            _allFramesStreamer.Stream.IsSignaled = false;
                        }
                        notReadyCounter = 0;

                    }
                }
            }
        }

        /// <summary>
        /// Runs the main background thread procedure.
        /// </summary>
        /// <param name="data">The ManualResetEvent to signal thread exit with.</param>
        private void MainBackgroundThreadProc(object data)
        {
            using (var hKillThread = (ManualResetEvent)data)
            {
                // The kill event stays at index 0, so a WaitAny result of 0 always means shutdown.
                var waitableEvents = new List<WaitHandle> { hKillThread };
                var isStreamingDic = new Dictionary<IStream, bool>();
                while (true)
                {
                    // remove any leftovers
                    if (waitableEvents.Count > 1)
                    {
                        // Rebuilt every pass, so streams enabled or disabled and handlers added or
                        // removed since the last wait take effect.
                        waitableEvents.RemoveRange(1, waitableEvents.Count - 1);
                    }

                    // iterate through all event (streams handlers)
                    foreach (IStreamer<FrameKey> streamer in _streamers)
                    {
                        isStreamingDic[streamer.Stream] = false;
                        if (streamer.Stream != null && streamer.Stream.IsEnabled && streamer.HasInvocations)
                        {
                            waitableEvents.Add(streamer.Stream.NextFrameEvent);
                            isStreamingDic[streamer.Stream] = true;
                        }
                    }

                    // block until one are triggered, with very short time out.
                    var res = WaitHandle.WaitAny(waitableEvents.ToArray(), 250);

                    // The 250 ms timeout lets the list be rebuilt even when no stream event fires.
                    if (WaitHandle.WaitTimeout.Equals(res)) // timeout - wait again
                    {
                        continue;
                    }
                    // shutdown is commanded - exit wait
                    if (0.Equals(res))
                    {
                        // WaitAny reports the lowest signaled index, so shutdown wins over pending
                        // stream events.
                        break;
                    }

                    int controlCounter = 0;
                    bool isValidFrameAvailable = true;
                    while (isValidFrameAvailable)
                    {
                        // release old frames for new coming ones
                        foreach (IStreamer<FrameKey> streamer in _streamers)
                        {
                            // WaitAny reported only one event, so each stream's event is checked
                            // again here.
                            if (isStreamingDic[streamer.Stream] && streamer.FrameHelper.IsReadyForSetArgs &&
                                streamer.Stream.NextFrameEvent.WaitOne(0))
                            {
                                streamer.FetchFrame();
                                // Reset after the fetch so the next wait blocks until the engine
                                // signals this stream again.
                                streamer.Stream.NextFrameEvent.Reset();
                            }
                        }
                        long minTimestamp = Int64.MaxValue;
                        var minFrameKey = new FrameKey { FrameNumberKey = Int64.MaxValue };
                        IFrameStateHelper<FrameKey> minFrameTimestampStreamer = null;

                        foreach (IStreamer<FrameKey> streamer in _streamers)
                        {
                            IFrameStateHelper<FrameKey> frameStateHelper = streamer.FrameHelper;
                            if (frameStateHelper.IsCandidateForInvoke(minTimestamp,
                                minFrameKey))
                            {
                                minTimestamp = frameStateHelper.MostRecentTimestamp;
                                minFrameKey = frameStateHelper.MostRecentFrameKey;
                                minFrameTimestampStreamer = frameStateHelper;
                            }
                        }
                        if (minFrameTimestampStreamer != null)
                        {
                            // Frames are invoked one per round, oldest first, until none waits.
                            minFrameTimestampStreamer.Invoke(this);
                            controlCounter++;
                        }
                        else
                        {
                            isValidFrameAvailable = false;
                        }
                    }

                    // As in the polling thread, the combined event follows the single-stream
                    // handlers of this pass.
                    if (_allFramesStreamer.HasInvocations)
                    {
                        var isFrameCreated = _allFramesStreamer.FetchFrame();
                        if (isFrameCreated)
                        {
                            _allFramesStreamer.Handler.Invoke(this,
                                                              _allFramesStreamer.FrameHelper.ResetAndReturnArgs());
                        }
                        _allFramesStreamer.Stream.IsSignaled = false;
                    }
                    controlCounter = 0;
                }
            }
        }

        /// <summary>
        /// Called by the DalteTor interop layer.
        /// </summary>
        /// <param name="hKillThread">Signals an already busy event so that calling this function just copies the data to the managed frames.</param>
        /// <returns>True if the data was received</returns>
        private bool OnCallBackBase(ManualResetEvent hKillThread)
        {
            // get the latest data, pass a manual event so that a set event won't wait but return immediatly
            if (!_metadataCache.OnCallback(hKillThread))
            {
                return false;
            }
            SignalAllHandleableStreams();

            return true;
        }

        /// <summary>
        /// Go over all streams, check if they are handled by the cache and get ready to send a frame (copy data if necessary)
        /// </summary>
        private void SignalAllHandleableStreams()
        {
            foreach (IStreamer<FrameKey> streamer in _streamers)
            {
                foreach (tagDALTETOR_MD_GESTURE_e gestureType in streamer.Stream.Handleables)
                {
                    // Reads the newest published cache entry; a streamer is signaled when that
                    // entry holds any gesture type it handles.
                    if (Cache.Latest.Value.Item2.ContainsKey(gestureType))
                    {
                        if (RuntimeProperties.StreamingPolicy == StreamingPolicy.PUSH)
                        {
                            // In push mode this wakes the background thread's WaitAny; IsSignaled
                            // is set under both policies.
                            streamer.Stream.NextFrameEvent.Set();
                        }
                        streamer.Stream.IsSignaled = true;
                        // One match is enough, so each streamer is signaled once per call.
                        break;
                    }
                }
            }
        }

        protected virtual void Init()
        {
            var generatorStreamImageInfo = new SImageInfo((_colorImageStreamer.Stream as IImageStream).StreamImageInfo);

            // Reads the color stream's image info, so Initialize sets it first; an engine error
            // surfaces here as an exception.
            EngineErrorHandler.Handle(
                Service.Init(1611521773u, _range,
                             ref generatorStreamImageInfo, null),
                "Service connection initialization failed.");
        }      
        /// <summary>
        /// Called by the registered caching callback.
        /// </summary>
        private void OnCallBack(int num)
        {
            // Passes no kill event, unlike the polling thread.
            OnCallBackBase(null);
        }

        /// <summary>
        /// Requests the DalteTor engine running or not.
        /// </summary>
        /// <remarks>
        /// This enables various functions to be executed without affecting DalteTor device manager
        /// performance.
        /// </remarks>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        /// <exception cref="CameraBusyException">Is thrown when another process holds the kinect audio USB device.</exception>
        /// <exception cref="GenericEngineErrorException" />
        private void RequestEngineRunning(bool enable, StreamingPolicy streamingPolicy)
        {
            using (var sync = EnterUpgradeableReadLock())
            {
                if (enable)
                {
                    // Not Idle means already running, so enabling twice does nothing.
                    if (GeneratorState.Idle.Equals(_state))
                    {
                        // try to avoid any race condition
                        using (sync.UpgradeToWrite())
                        {
                            try
                            {
                                // A failed Init leaves the state Idle through InternalShutdown, so
                                // Initialize can be called again.
                                Init();
                            }
                            catch (GenericEngineErrorException)
                            {
                                // need to clear any init in the DLL 
                                InternalShutdown();
                                // throw the original exception caught in Init()
                                throw;
                            }
                            // create kill event
                            _hKillThread = new ManualResetEvent(false);

                            _hKillThread.Reset();
                            // create and run background thread (is not monitored by DALTETOR_ERROR manager).
                            if (streamingPolicy == StreamingPolicy.PUSH)
                            {
                                // Push mode: the engine callback fills the cache and the thread
                                // waits on stream events.
                                _thread = new Thread(MainBackgroundThreadProc);
                                _cacheCallback += OnCallBack;
                            }
                            else // polling on cumulative last Manager cache
                            {
                                // Poll mode: OnCallBack is not added, so the thread reads the
                                // cache itself on every pass.
                                _thread = new Thread(MainPollingBackgroundThreadProc);
                            }
                            
                            // initialize callback registration
                            EngineErrorHandler.Handle(
                                Client.RegisterManaged(_cacheCallback, out _clientID),
                                "Attempt to register caching callback failed");

                            // The thread starts only after registration succeeded; if registration
                            // throws, the state stays Idle.
                            _thread.Name = string.Format("Background {0} Thread", GetType());
                            // A background thread does not keep the process alive.
                            _thread.IsBackground = true;
                            // The kill event is handed over here; the thread disposes it when it
                            // exits.
                            _thread.Start(_hKillThread);

                            // Set last, so a failure above leaves the generator Idle.
                            _state = GeneratorState.Initialized;
                        }
                    }
                }
                else
                {
                    using (sync.UpgradeToWrite())
                    {
                        // Runs even when already Idle.
                        InternalShutdown();
                    }
                }
            }

            // wait for background thread to exit outside lock (avoid deadlock)
            if (!enable && _thread != null)
            {
                _thread.Join();
                // Cleared so a repeated Shutdown skips the join.
                _thread = null;
            }
        }

        private void InternalShutdown()
        {
            // Idle is set first, so IsInitialized is false even if a later step throws.
            _state = GeneratorState.Idle;
            // disable all streams, releasing horses.
            foreach (IStreamer<FrameKey> streamer in _streamers)
            {
                // Streams are disabled before the callback is unregistered and the service closed.
                streamer.Stream.Disable();
            }

            try
            {
                try
                {
                    try
                    {
                        // Unregister errors are swallowed so Close still runs; a Close error
                        // propagates, but only after the kill event is set.
                        EngineErrorHandler.Handle(
            Client.UnRegister(ClientID), "Attempt to un-register caching callback failed");
                    }
                    catch
                    {
                        // dispose anyway
                    }
                }
                finally
                {
                    EngineErrorHandler.Handle(Service.Close(), "Service connection closing failed.");
                }
            }
            finally
            {
                if (_hKillThread != null)
                {
                    // Setting the event tells the thread to exit; the reference is dropped because
                    // the thread disposes the event.
                    _hKillThread.Set();
                    _hKillThread = null;
                }
            }
        }

        /// <summary>
        /// Requests the allocated DalteTor engine tracking via Start and Stop calls 
        /// </summary>
        /// <param name="enable"></param>
        private void RequestEngineTracking(bool enable)
        {
            // No state check: called while Idle, this still goes to the service.
            using (var sync = EnterUpgradeableReadLock())
            {
                if (enable)
                {
                    // try to avoid any race condition
                    using (sync.UpgradeToWrite())
                    {
                        // When Handle throws, _state keeps its old value.
                        EngineErrorHandler.Handle(Service.Start(),
                                                  "Attempt to acquire tracking failed.");

                        _state = GeneratorState.Started;
                    }
                }
                else
                {
                    using (sync.UpgradeToWrite())
                    {
                        EngineErrorHandler.Handle(Service.Stop(),
                                                  "Attempt to stop tracking failed.");
                        
                        // Stop returns to Initialized, not Idle; the engine stays connected.
                        _state = GeneratorState.Initialized;
                    }
                }
            }
        }


        #endregion
        /// <summary>
        /// Reacquires tracking without reinitializing the device camera 
        /// </summary>
        /// <exception cref="GenericEngineErrorException"/>
        public void Reset()
        {
            using (var sync = EnterUpgradeableReadLock())
            {
                // try to avoid any race condition
                using (sync.UpgradeToWrite())
                {
                    EngineErrorHandler.Handle(Service.Reset(), "Attempt to reacquire tracking failed.");

                    // Resumed still counts as initialized.
                    _state = GeneratorState.Resumed;
                }
            }
        }
        /// <summary>
        /// Applies runtime tracking after tracking has been stopped using Stop()
        /// </summary>
        /// <exception cref="GenericEngineErrorException"/>
        public void Start()
        {
            RequestEngineTracking(true);
        }

        /// <summary>
        /// Temporarily suspends tracking without shutting down the device camera 
        /// </summary>
        /// <exception cref="GenericEngineErrorException"/>
        public void Stop()
        {
            RequestEngineTracking(false);
        }
        /// <summary>
        /// ImagesStreamer used for ColorImageFrameReady event
        /// </summary>
        internal ColorImageStreamer ColorImageStreamer
        {
            get { return _colorImageStreamer; }
        }
        internal IMetadataCache Cache
        {
            get { return _metadataCache; }
        }
        #region Protected fields
        /// <summary>
        /// Current status of DalteTor engine (C# level)
        /// </summary>
        protected GeneratorState _state;
        /// <summary>
        /// The depth/user range of the DalteTor engine
        /// </summary>
        protected readonly DALTETOR_RANGE_e _range;
        #endregion
        #region Private fields
        /// <summary>
        /// The event used to cause the background thread to exit.
        /// </summary>
        private ManualResetEvent _hKillThread;
        /// <summary>
        /// The gestures thread.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// The gesture callback.
        /// </summary>
        private Service.ManagedCallbackDelegate _cacheCallback;
        /// <summary>
        /// The streamer for color preview images
        /// </summary>
        private readonly ColorImageStreamer _colorImageStreamer;
        /// <summary>
        /// The streamer used for AllFramesReady event.
        /// </summary>
        private readonly AllFramesStreamer _allFramesStreamer;
        /// <summary>
        /// The metadata cache of the generator
        /// </summary>
        private readonly MetadataCache _metadataCache;
        /// <summary>
        /// A list of streamers attached to the generator
        /// </summary>
        private readonly ThreadSafeList<IStreamer<FrameKey>> _streamers;
        /// <summary>
        /// The clientID used by the Dll
        /// </summary>
        private int _clientID;
        #endregion
        #region Private properties
        /// <summary>
        /// List of all streamers
        /// </summary>
        internal ThreadSafeList<IStreamer<FrameKey>> Streamers
        {
            get { return _streamers; }
        }

        /// <summary>
        /// Returns the ClientID for this generator
        /// </summary>
        public int ClientID
        {
            get { return _clientID; }
        }

        #endregion
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Generator"/> class.
        /// </summary>
        /// <param name="range">The depth range of this Generator. Same assembly can host both
        /// a USER range and a FULL (user+depth) range Generators. (But not 2 generators of same range).</param>
        protected GeneratorBase(DALTETOR_RANGE_e range)
        {
            _range = range;
            _state = GeneratorState.Idle;
            _streamers = new ThreadSafeList<IStreamer<FrameKey>>();
            // Two pooled cache entries; while an open frame holds one, updates reuse the other.
            _metadataCache = new MetadataCache(this, CACHE_POOL_DEPTH);
            _colorImageStreamer = new ColorImageStreamer(this);
            // Only the color streamer is in the list; the all-frames streamer is handled
            // separately after each pass of the thread.
            Streamers.Add(_colorImageStreamer);
            _allFramesStreamer = new AllFramesStreamer(this);
        }
        #endregion
    }
}
