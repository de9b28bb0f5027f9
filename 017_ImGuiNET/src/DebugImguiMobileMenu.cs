/*
 * Runs a full-screen ImGui debug window that measures the client's traffic to the server and
 * drives the shared UDP network simulator to imitate tunnels, screen-off suspension, latency,
 * jitter and packet loss. Update samples the connection's byte counters about once per second into
 * in and out history lists. Once the simulator exists, Update also pushes blocking, time scale and
 * per-direction flow settings into it every frame. The simulator tab edits the fields Update
 * reads, and the monitoring tab graphs the sampled history. The Enable button creates the
 * simulator and both flow simulators together, which Update's Apply calls rely on.
 */
using FG.Common;
using BrisaRa;
using Hazel;
using Hazel.DebugExtensions;
using Hazel.Udp;
using ImGuiNET;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DebugImguiMobileMenu : DebugImguiMenuBase
{
    /// <summary>
    /// One tunnel profile. Choosing a preset copies it by value into _tunnelSimulatorSettings, so
    /// later edits change only the copy, not the entry in the preset array.
    /// </summary>
    [Serializable]
    struct TunnelSimulatorSettings
    {
        [Tooltip("If this is a preset, this is the name")]
        public string PresetName;
        [Tooltip("How long you'll spend outside the tunnel")]
        public Util.FloatRange OutsideTunnelTime;
        [Tooltip("How long you'll spend inside a tunnel on average")]
        public Util.FloatRange InsideTunnelTime;
    }
    
    /// <summary>
    /// Presets listed in the Tunnel Simulator combo. Awake takes the first one as the starting
    /// settings, and an empty array leaves the settings at their default values.
    /// </summary>
    [SerializeField, Header("Menu Settings")]
    private TunnelSimulatorSettings[] _tunnelSimulatorPresets = new TunnelSimulatorSettings[0];
    private TunnelSimulatorSettings _tunnelSimulatorSettings;

    private bool _isTunnelSimulatorEnabled = false;
    /// <summary>
    /// Seconds until the tunnel simulator flips between blocked and unblocked. It counts down in
    /// unscaled time and starts at 0, so the first flip, into the blocked state, happens on the
    /// first frame after enabling.
    /// </summary>
    private float _tunnelSwitchTimeRemaining = 0;
    /// <summary>
    /// Shared by the manual Block Network Now checkbox and the tunnel cycler, so whichever writes
    /// last wins. Update copies it into both simulator directions every frame.
    /// </summary>
    private bool _isNetworkCurrentlyBlocked = false;
    private bool _isCurrentlySimulatingScreenOff = false;
    readonly private Vector4 _networkedBlockedIndicatorColor = new Vector4(1,0,0,1);
    readonly private Vector4 _networkedUnblockedIndicatorColor = new Vector4(0,1,0,1);
    /// <summary>
    /// One KB value per sample of about a second, so each point reads as KB/s. The latest point
    /// feeds the bandwidth throttle and the whole list feeds the graphs.
    /// </summary>
    private List<CharacterStateRecorder.DataPoint<float>> _dataInSamples = new List<CharacterStateRecorder.DataPoint<float>>(128);
    private List<CharacterStateRecorder.DataPoint<float>> _dataOutSamples = new List<CharacterStateRecorder.DataPoint<float>>(128);
    /// <summary>
    /// Byte counter readings at the previous sample. Starting at int.MaxValue makes the first
    /// sample look like a reconnect, so it rebases to the current totals and records 0 instead of
    /// the whole history so far.
    /// </summary>
    private int _lastSampleTotalBytesIn = int.MaxValue, 
        _lastSampleTotalBytesOut = int.MaxValue;
    /// <summary>
    /// Largest single-sample byte count per direction; reset to 0 whenever a reconnect is detected.
    /// </summary>
    private int _peakBytesIn = 0,
        _peakBytesOut = 0;
    private float _timeOfLastDataSample = 0;
    /// <summary>
    /// The in and out instances are created only by the Enable Network Simulators button, together
    /// with UdpConnection.Debug_NetworkSimulator.
    /// </summary>
    private DirectionalFlowSimulator _outgoingFlowSimulator, _incomingFlowSimulator, _editingFlowSimulator;
    /// <summary>
    /// Holds the menu settings for one traffic direction and, through Apply, turns them into the
    /// latency, jitter and drop values of the wrapped directional simulator.
    /// </summary>
    private class DirectionalFlowSimulator
    {
        private string _identifier;
        private NetworkSimulator.DirectionalSimulator
            _directionalRootSimulator;
        public int LatencyBaseMs = 0;
        public int LatencyVariationMs = 0;
        /// <summary>
        /// Base latency plus the current fluctuation offset, recomputed by each Apply. The menu
        /// shows it as the low end of the latency range.
        /// </summary>
        public int EffectiveLatencyMs {get;private set;} = 0;
        /// <summary>
        /// Set directly by its slider in drop mode, but overwritten by Apply every frame while
        /// bandwidth throttling is on. The last computed value remains after switching back to drop
        /// mode.
        /// </summary>
        public int PacketDropPercent = 0;
        public bool IsLatencyFluctuatorEnabled = false;
        public int LatencyFluctuatorMax = 50;
        public float LatencyFluctuatorSecondsPerCycle = 2f;
        public bool IsBandwidthThrottleEnabled = false;
        public float BandwidthThrottleKBs = 100f;
        
        private float _totalLatencyMs = 0;

        public DirectionalFlowSimulator(string identifier,NetworkSimulator.DirectionalSimulator directionalRootSimulator)
        {
            _directionalRootSimulator = directionalRootSimulator;
            _identifier = identifier;
        }

        /// <summary>
        /// Called every frame from Update with this direction's latest one-second KB sample. It
        /// computes the effective latency and drop rate, then writes them, with the variation, into
        /// the root simulator, replacing its values on each call.
        /// </summary>
        public void Apply(float currentDataRateKBs)
        {
            EffectiveLatencyMs = LatencyBaseMs;
            if(IsLatencyFluctuatorEnabled && LatencyFluctuatorSecondsPerCycle > 0)
            {
                // The phase is (time / period) wrapped to 0..1, times 2π, plus a one-radian
                // offset, so the wave repeats every LatencyFluctuatorSecondsPerCycle seconds. A
                // period of 0, which the slider's 0..5 range allows, adds no fluctuation.
                var sinValue = Mathf.Sin((float)(Time.timeAsDouble / LatencyFluctuatorSecondsPerCycle % 1 * 6.2832f) + 1);
                // (sin+1)/2 maps the wave to 0..1, so the added latency spans
                // 0..LatencyFluctuatorMax; for example, a max of 50 and a sine of 0 add 25 ms. The
                // phase uses scaled game time, so the wave almost stops during simulated
                // screen-off.
                EffectiveLatencyMs += (int)(((sinValue + 1) / 2f) * LatencyFluctuatorMax);
            }

            if(IsBandwidthThrottleEnabled)
            {
                if(currentDataRateKBs > 0)
                {
                    // The share of current traffic the limit allows, as a whole percent. A 2 KB/s
                    // limit against 4 KB/s measured gives 50, so 50% of packets drop. At 1 KB/s
                    // against a 2 KB/s limit the value is 200, clamped to 100, so nothing drops.
                    var percent = Mathf.Clamp((int)(BandwidthThrottleKBs / currentDataRateKBs * 100),0,100);
                    PacketDropPercent = 100 - percent;
                }
                else
                {
                    // With no traffic in the last sample there is nothing to throttle.
                    PacketDropPercent = 0;
                }
            }

            _directionalRootSimulator.PacketLatencyMs = EffectiveLatencyMs;
            _directionalRootSimulator.PacketLatencyVariationMs = LatencyVariationMs;
            _directionalRootSimulator.PacketDropPercent = PacketDropPercent;
        }
    }
    private float _simulatorInOutBalance = 0.5f;

    const float _screenOffTimeScale = 0.000001f;

    void Awake()
    {
        if(_tunnelSimulatorPresets.Length > 0)
        {
            _tunnelSimulatorSettings = _tunnelSimulatorPresets[0];
        }

    }

    /// <summary>
    /// Runs two independent halves: traffic sampling, which needs a metric connection, and
    /// simulator driving, which needs the shared UdpConnection simulator. Either half can run
    /// without the other.
    /// </summary>
    void Update()
    {
        if(GlobalGameStateClient.HasInstance && GlobalGameStateClient.Instance.NetworkManager is not null )
        {
            // A connection that is not a UnityNetworkingGameConnection gives null here, and
            // sampling is skipped.
            var connection = GlobalGameStateClient.Instance.NetworkManager.ConnectionToServer as UnityNetworkingGameConnection;

            if(connection is not null)
            {
                if(connection.TryGetMetricNetworkConnection(out var metricNetworkClient))
                {
                    // Collect data sample
                    if(Time.realtimeSinceStartup > _timeOfLastDataSample + 1f)
                    {
                        // Real time keeps sampling at about once per second even while screen-off
                        // shrinks timeScale.
                        _timeOfLastDataSample = Time.realtimeSinceStartup;

                        // A counter smaller than its last reading means the counters restarted.
                        // Rebasing here keeps the subtraction below from going negative, and this
                        // sample records 0.
                        if(_lastSampleTotalBytesIn > metricNetworkClient.TotalBytesReceived ||
                            _lastSampleTotalBytesOut > metricNetworkClient.TotalBytesSent)
                        {
                            // We've reconnected
                            _lastSampleTotalBytesIn = metricNetworkClient.TotalBytesReceived;
                            _lastSampleTotalBytesOut = metricNetworkClient.TotalBytesSent;
                            _peakBytesOut = 0;
                            _peakBytesIn = 0;
                        }

                        // Bytes since the previous sample; divided by 1000 below to store KB over
                        // roughly one second.
                        int sampleDataIn = metricNetworkClient.TotalBytesReceived - _lastSampleTotalBytesIn;
                        int sampleDataOut = metricNetworkClient.TotalBytesSent - _lastSampleTotalBytesOut;
                        _dataInSamples.Add(new CharacterStateRecorder.DataPoint<float>(sampleDataIn / 1000f,Time.realtimeSinceStartup));
                        _dataOutSamples.Add(new CharacterStateRecorder.DataPoint<float>(sampleDataOut / 1000f,Time.realtimeSinceStartup));
                        _peakBytesOut = Mathf.Max(_peakBytesOut, sampleDataOut);
                        _peakBytesIn = Mathf.Max(_peakBytesIn, sampleDataIn);
                        _lastSampleTotalBytesIn = metricNetworkClient.TotalBytesReceived;
                        _lastSampleTotalBytesOut = metricNetworkClient.TotalBytesSent;
                    }
                }
            }
            
        }

        // Stays null until the Enable Network Simulators button creates it along with both flow
        // simulators, which the Apply calls below use.
        if(UdpConnection.Debug_NetworkSimulator is not null)
        {
            // Cycle tunnel states
            if(_isTunnelSimulatorEnabled)
            {
                // Unscaled delta keeps the cycle running while screen-off shrinks timeScale. After
                // each flip, the next wait is drawn from the range for the new state, and the
                // blocked state uses the inside-tunnel time.
                _tunnelSwitchTimeRemaining -= Time.unscaledDeltaTime;
                if(_tunnelSwitchTimeRemaining <= 0)
                {
                    _isNetworkCurrentlyBlocked = !_isNetworkCurrentlyBlocked;
                    _tunnelSwitchTimeRemaining = _isNetworkCurrentlyBlocked ?
                        _tunnelSimulatorSettings.InsideTunnelTime.RandomValueInRange : 
                        _tunnelSimulatorSettings.OutsideTunnelTime.RandomValueInRange;
                }
                
            }

            // Handle screen-off
            if(_isCurrentlySimulatingScreenOff)
            {
                // Frozen
                Time.timeScale = _screenOffTimeScale;
            }
            else if(Time.timeScale == _screenOffTimeScale)
            {
                // Restores only the scale this class set itself, so a time scale chosen elsewhere
                // is left alone.
                Time.timeScale = 1;
            }

            // Apply block settings
            UdpConnection.Debug_NetworkSimulator.Incoming.ShouldBlockMessages = _isNetworkCurrentlyBlocked || _isCurrentlySimulatingScreenOff;
            UdpConnection.Debug_NetworkSimulator.Outgoing.ShouldBlockMessages = _isNetworkCurrentlyBlocked || _isCurrentlySimulatingScreenOff;

            // Judge current effective bandwidth and apply bandwidth throttling (very crude)
            float throttleDataRate = _dataOutSamples.Count > 0 ? _dataOutSamples[_dataOutSamples.Count-1].value : 0;
            // Each direction is throttled against its own latest sample: incoming against data in,
            // outgoing against data out. With no samples yet the rate is 0 and throttling drops
            // nothing.
            float currentDataRate = _dataInSamples.Count > 0 ? _dataInSamples[_dataInSamples.Count-1].value : 0;
            _incomingFlowSimulator.Apply(currentDataRate);
            _outgoingFlowSimulator.Apply(throttleDataRate);
        }
    }

    /// <summary>
    /// Draws the window on every ImGui frame. Closing it with the title-bar button clears
    /// isVisibleLocal, which is then passed on to IsVisible.
    /// </summary>
    protected override void OnImGuiUpdate()
    {
        // The margin scales with the global font scale. Position is set every frame but size only
        // when the window appears, so a manual resize lasts while the window stays open.
        float margin = 20 * ImGui.GetIO().FontGlobalScale;
        ImGui.SetNextWindowPos(new Vector2(margin,margin));
        ImGui.SetNextWindowSize(new Vector2(Screen.width - (margin*2), Screen.height - (margin*2)), ImGuiCond.Appearing);
        var isVisibleLocal = true;
        ImGui.Begin("Mobile Debug Menu", ref isVisibleLocal);

        // Each EndTabItem and EndTabBar runs only when its Begin call returned true, as ImGui
        // requires, while End runs unconditionally.
        if(ImGui.BeginTabBar("MainTabBar"))
        {
            if(ImGui.BeginTabItem("Simulators"))
            {
                DrawSimulatorSection();
                ImGui.EndTabItem();
            }

            if(ImGui.BeginTabItem("Network Monitoring")) 
            {
                DrawNetMonitorSection();
                ImGui.EndTabItem();
            }
            
            ImGui.EndTabBar();
        }

        ImGui.End();

        if(!isVisibleLocal)
        {
            IsVisible = false;
        }
    }

    /// <summary>
    /// Edits the fields Update reads. Apart from the off-switch, every control needs the network
    /// simulator, so only the Enable button is shown until the simulator exists.
    /// </summary>
    private void DrawSimulatorSection()
    {
        if (ImGui.CollapsingHeader("Off-Switch", ImGuiTreeNodeFlags.DefaultOpen))
        {
            // Without a network simulator this changes only the indicator; Update applies it to
            // traffic once the simulator exists. While the tunnel simulator runs, it flips this
            // same value.
            ImGui.Checkbox("Block Network Now", ref _isNetworkCurrentlyBlocked);
            ImGui.Text("Network Status");
            ImGui.ColorButton("NetworkIndicator", _isNetworkCurrentlyBlocked ? 
                _networkedBlockedIndicatorColor :  _networkedUnblockedIndicatorColor, 
                ImGuiColorEditFlags.NoPicker, new Vector2(ImGui.GetContentRegionAvail().X,40));
        }


        if(UdpConnection.Debug_NetworkSimulator is null)
        {
            // Add simulator
            if(ImGui.Button("Enable Network Simulators"))
            {
                // Creates the shared simulator and binds each flow simulator to one of its
                // directions; from then on Update applies them every frame.
                UdpConnection.Debug_NetworkSimulator = new();
                _incomingFlowSimulator = new ("IN",UdpConnection.Debug_NetworkSimulator.Incoming);
                _outgoingFlowSimulator = new ("OUT",UdpConnection.Debug_NetworkSimulator.Outgoing);
            }
        }
        else
        {
            if (ImGui.CollapsingHeader("Tunnel Simulator"))
            {
                ImGui.Checkbox("Tunnel simulator enabled", ref _isTunnelSimulatorEnabled);

                if (ImGui.BeginCombo("PresetSelector", "Presets..."))
                {
                    foreach(var preset in _tunnelSimulatorPresets)
                    {
                        if (ImGui.Selectable(preset.PresetName))
                        {
                            // Copies the preset struct, so editing the ranges below leaves the
                            // preset itself unchanged.
                            _tunnelSimulatorSettings = preset;
                        }
                    }
                    ImGui.EndCombo();
                }
                
                ImGui.Text("Time inside tunnel");
                ImGui.SameLine();
                // The ID scope keeps the two Min/Max input pairs drawn by DrawFloatRange from
                // clashing, since they share labels.
                ImGui.PushID("InsideTunnel");
                _tunnelSimulatorSettings.InsideTunnelTime = DrawFloatRange(_tunnelSimulatorSettings.InsideTunnelTime);
                ImGui.PopID();
                ImGui.Text("Time outside tunnel");
                ImGui.SameLine();
                ImGui.PushID("OutsideTunnel");
                _tunnelSimulatorSettings.OutsideTunnelTime = DrawFloatRange(_tunnelSimulatorSettings.OutsideTunnelTime);
                ImGui.PopID();
            }

            if(ImGui.CollapsingHeader("Screen-Off Simulator"))
            {
                // Update turns this into a near-zero timeScale and blocks both directions.
                // Unchecking it restores timeScale to 1.
                ImGui.Checkbox("Simulate Screen Off",ref _isCurrentlySimulatingScreenOff);
                ImGui.TextWrapped("This is only a semi-accurate simulation. This works by:\n\n" +
                    "* Setting the timeScale to 0\n" +
                    "* Blocking incoming and outgoing messages\n\n" +
                    "This is useful for testing, but may produce slightly different results to actual screen-off suspension.");
            }

            
            if(ImGui.CollapsingHeader("Network Simulators")) 
            {
                ImGuiExtensions.TextWrappedColored("Latency",0xFF00FFFF);
                ImGui.TextWrapped("Artificially delays packets by the given ms. 40-100ms " +
                    "round-trips are common on regional servers. In some regions, you can see up to 300ms round-trips. " +
                    "Using mobile data typically increases these.");

                
                ImGui.SliderInt("ms [IN]", ref _incomingFlowSimulator.LatencyBaseMs, 0, 1000);
                ImGui.SliderInt("ms [OUT]", ref _outgoingFlowSimulator.LatencyBaseMs, 0, 1000);

                // One checkbox drives both directions. It shows as on if either direction is on,
                // and its result is then written back to both.
                bool oFluctIsEnabled = _incomingFlowSimulator.IsLatencyFluctuatorEnabled || 
                    _outgoingFlowSimulator.IsLatencyFluctuatorEnabled;
                ImGui.NewLine();
                ImGuiExtensions.TextWrappedColored("Latency Fluctuation", 0xFF00FFFF);
                ImGui.TextWrapped("Gradually increases and decreases the base latency. \"Extra latency\" is added on " +
                    "top of the current latency, which fluctuates at a rate of \"Seconds per oscillation\"");
                ImGui.Checkbox("Enable fluctuation", ref oFluctIsEnabled);

                // The fluctuation sliders are hidden while fluctuation is off, but their values
                // are kept for the next time it is enabled.
                if(oFluctIsEnabled)
                {
                    ImGui.SliderInt("ms (extra latency) [IN]", ref _incomingFlowSimulator.LatencyFluctuatorMax, 0, 1000);
                    ImGui.SliderFloat("sec (seconds per fluctuation) [IN]", ref _incomingFlowSimulator.LatencyFluctuatorSecondsPerCycle, 0, 5);
                    ImGui.SliderInt("ms (extra latency) [OUT]", ref _outgoingFlowSimulator.LatencyFluctuatorMax, 0, 1000);
                    ImGui.SliderFloat("sec (seconds per fluctuation) [OUT]", ref _outgoingFlowSimulator.LatencyFluctuatorSecondsPerCycle, 0, 5);
                }

                _outgoingFlowSimulator.IsLatencyFluctuatorEnabled = _incomingFlowSimulator.IsLatencyFluctuatorEnabled = oFluctIsEnabled;

                ImGui.NewLine();
                ImGuiExtensions.TextWrappedColored("Per-packet Latency Variation", 0xFF00FFFF);
                ImGui.TextWrapped("Adds a random amount to each outgoing packet's delay. This may affect the order " +
                    "in which they're sent! High values (>100) are quite rare in practice. Using mobile data may worsen the risk.");

                // The ID scope separates these sliders from the identically labelled base-latency
                // sliders above.
                ImGui.PushID("Variation");
                ImGui.SliderInt("ms [IN]", ref _incomingFlowSimulator.LatencyVariationMs, 0, 1000);
                ImGui.SliderInt("ms [OUT]", ref _outgoingFlowSimulator.LatencyVariationMs, 0, 1000);
                ImGui.PopID();
                
                // Drop preference selector
                var chosenWay = _incomingFlowSimulator.IsBandwidthThrottleEnabled || 
                    _outgoingFlowSimulator.IsBandwidthThrottleEnabled ? 1 : 0;
                
                // The mode is not stored separately. It is rebuilt each frame from the throttle
                // flags, where either direction's flag selects Bandwidth Limit, and written back
                // to both below.
                ImGui.NewLine();
                ImGuiExtensions.TextWrappedColored("Packet Loss", 0xFF00FFFF);
                ImGui.TextWrapped("Simulated packet loss. Two modes are available, based on either a simple Drop Percentage or Bandwidth Limit");
                ImGui.RadioButton("Drop Percentage", ref chosenWay, 0);
                ImGui.SameLine();
                ImGui.RadioButton("Bandwidth Limit", ref chosenWay, 1);

                if(chosenWay == 0 )// Drop Percentage
                {
                    ImGui.PushID("PacketDrops");
                    ImGui.TextWrapped("Drops a percentage of packets randomly");
                    ImGui.SliderInt("% [IN]", ref _incomingFlowSimulator.PacketDropPercent, 0, 100);
                    ImGui.SliderInt("% [OUT]", ref _outgoingFlowSimulator.PacketDropPercent, 0, 100);
                    ImGui.PopID();
                }
                else // Bandwidth limits
                {
                    ImGui.PushID("BandwidthLimits");
                    ImGui.NewLine();
                    // '%%' prints a single percent sign, since ImGui treats the text as a
                    // printf-style format.
                    ImGui.TextWrapped("Drops packets randomly based on a bandwidth limit.\n"+
                        "e.g.: If the limit is 2KB but 4KB of bandwidth gets used this second, " +
                        "50%% of packets will be dropped for the next second.\nThis is a crude implementation of bandwidth " +
                        "throttling. It will differ somewhat from the varying behaviour of real bandwidth-limited networks.");
                    // Apply compares these limits against the latest one-second sample, in the
                    // same KB units.
                    ImGui.SliderFloat("KB/s (bandwidth limit) [IN]", ref _incomingFlowSimulator.BandwidthThrottleKBs, 0f, 100f);
                    ImGui.SliderFloat("KB/s (bandwidth limit) [OUT]", ref _outgoingFlowSimulator.BandwidthThrottleKBs, 0f, 100f);
                    ImGui.PopID();
                }

                _incomingFlowSimulator.IsBandwidthThrottleEnabled = 
                    _outgoingFlowSimulator.IsBandwidthThrottleEnabled = chosenWay == 1;

                ImGui.NewLine();
                // Shown as a range because per-packet variation adds up to LatencyVariationMs on
                // top of the effective latency; 80 effective and 20 variation read as 80-100.
                ImGuiExtensions.TextWrappedColored($"Current simulated latency [IN]: {_incomingFlowSimulator.EffectiveLatencyMs}-{_incomingFlowSimulator.EffectiveLatencyMs + _incomingFlowSimulator.LatencyVariationMs}", 0xFF00FF00);
                ImGuiExtensions.TextWrappedColored($"Current drop%% [IN]: {_incomingFlowSimulator.PacketDropPercent}", 0xFF00FF00);
                ImGui.NewLine();
                ImGuiExtensions.TextWrappedColored($"Current simulated latency [OUT]: {_outgoingFlowSimulator.EffectiveLatencyMs}-{_outgoingFlowSimulator.EffectiveLatencyMs + _outgoingFlowSimulator.LatencyVariationMs}", 0xFF00FF00);
                ImGuiExtensions.TextWrappedColored($"Current drop%% [OUT]: {_outgoingFlowSimulator.PacketDropPercent}", 0xFF00FF00);

                // Chaos slider (affects all values except bandwidth)
                ImGui.NewLine();
                ImGuiExtensions.TextWrappedColored("Rebalance all (excl. bandwidth limits)",0xFF00FFFF);
                ImGui.Text("IN <--");
                ImGui.SameLine();
                // SliderFloat returns true only on a change, so the split happens only while the
                // slider moves, and always from the current sums.
                if(ImGui.SliderFloat(" --> OUT", ref _simulatorInOutBalance, 0, 1))
                {
                    var inRatio = 1 - _simulatorInOutBalance;
                    var outRatio = _simulatorInOutBalance;

                    // Get total values
                    var totalLatency = _incomingFlowSimulator.LatencyBaseMs + _outgoingFlowSimulator.LatencyBaseMs;
                    var totalVariation = _incomingFlowSimulator.LatencyVariationMs + _outgoingFlowSimulator.LatencyVariationMs;
                    var totalFluctCycleTime = _incomingFlowSimulator.LatencyFluctuatorSecondsPerCycle + _outgoingFlowSimulator.LatencyFluctuatorSecondsPerCycle;
                    var totalFluctMax = _incomingFlowSimulator.LatencyFluctuatorMax + _outgoingFlowSimulator.LatencyFluctuatorMax;
                    var totalDrop = _incomingFlowSimulator.PacketDropPercent + _outgoingFlowSimulator.PacketDropPercent;

                    // Distribute
                    _incomingFlowSimulator.LatencyBaseMs = Mathf.RoundToInt(totalLatency * inRatio); 
                    _incomingFlowSimulator.LatencyVariationMs = Mathf.RoundToInt(totalVariation * inRatio); 
                    _incomingFlowSimulator.LatencyFluctuatorSecondsPerCycle = totalFluctCycleTime * inRatio; 
                    _incomingFlowSimulator.LatencyFluctuatorMax = Mathf.RoundToInt(totalFluctMax * inRatio); 
                    _incomingFlowSimulator.PacketDropPercent = Mathf.RoundToInt(totalDrop * inRatio); 

                    _outgoingFlowSimulator.LatencyBaseMs = Mathf.RoundToInt(totalLatency * outRatio); 
                    _outgoingFlowSimulator.LatencyVariationMs = Mathf.RoundToInt(totalVariation * outRatio); 
                    _outgoingFlowSimulator.LatencyFluctuatorSecondsPerCycle = totalFluctCycleTime * outRatio; 
                    _outgoingFlowSimulator.LatencyFluctuatorMax = Mathf.RoundToInt(totalFluctMax * outRatio); 
                    _outgoingFlowSimulator.PacketDropPercent = Mathf.RoundToInt(totalDrop * outRatio);
                }


                ImGui.SameLine();

            }
        }
    }

    /// <summary>
    /// Reads the same connection as Update only to confirm that stats exist. The graphs and numbers
    /// come from the sample lists and counters Update keeps, so they lag the live counters by up to
    /// a second.
    /// </summary>
    void DrawNetMonitorSection()
    {
        if(GlobalGameStateClient.HasInstance && GlobalGameStateClient.Instance.NetworkManager is not null)
        {
            var connection = GlobalGameStateClient.Instance.NetworkManager.ConnectionToServer as UnityNetworkingGameConnection;

            if(connection is not null)
            {
                if(connection.TryGetMetricNetworkConnection(out var metricNetworkClient))
                {
                    Vector2 graphDimensions = new Vector2(ImGui.GetContentRegionAvail().X, 80);
                    // The graph spans the last 10 seconds of real time, matching the realtime
                    // stamps on the samples.
                    ImGuiExtensions.GraphDimensions graphProperties = new ImGuiExtensions.GraphDimensions()
                    {
                        TimeMax = Time.realtimeSinceStartup,
                        TimeMin = Time.realtimeSinceStartup - 10,
                        ValueMin = 0
                    };
                    graphProperties.ExpandMaxToFit(_dataInSamples.Select(x=>x.value), 5);
                    ImGuiExtensions.BeginGraph("Data In (KB/s)", graphDimensions, graphProperties);
                    ImGuiExtensions.AddGraphFloatCurve(_dataInSamples, 0xFF00FF00);
                    ImGuiExtensions.EndGraph();

                    // graphProperties is reused, so whatever the first ExpandMaxToFit call left in
                    // it carries into the Data Out graph.
                    graphProperties.ExpandMaxToFit(_dataOutSamples.Select(x=>x.value), 5);
                    ImGuiExtensions.BeginGraph("Data Out (KB/s)", graphDimensions, graphProperties);
                    ImGuiExtensions.AddGraphFloatCurve(_dataOutSamples, 0xFF00FF00);
                    ImGuiExtensions.EndGraph();
                    
                    ImGui.NewLine();

                    // Peaks are bytes per sample of about one second, so dividing by 1000 gives
                    // KB/s.
                    ImGui.Text($"Peak in: {_peakBytesIn / 1000f:F1}KB/s");
                    ImGui.Text($"Peak out: {_peakBytesOut / 1000f:F1}KB/s");

                    ImGui.NewLine();

                    // Totals are the counters as read at the last sample.
                    ImGui.Text($"Total in: {_lastSampleTotalBytesIn / 1000f:F1}KB");
                    ImGui.Text($"Total out: {_lastSampleTotalBytesOut / 1000f:F1}KB");
                }
                else
                {
                    ImGui.Text("Error: Connection is not a metric connection (does not capture stats)");
                }
            }
            else
            {
                ImGui.Text("Error: Connection is not a Unity connection. I don't know what this implies lol");
            }
        }
        else
        {
            ImGui.Text("Error: No GlobalGameStateClient available");
        }
    }

    /// <summary>
    /// Edits a range through two narrow inputs on one line. The bounds are copied into locals for
    /// ImGui's ref parameters, and a new range is built from them on each call. Callers wrap it in
    /// PushID because the labels are fixed.
    /// </summary>
    private Util.FloatRange DrawFloatRange(Util.FloatRange range)
    {
        float min = range.Min, max = range.Max;

        ImGui.SetNextItemWidth(80);
        ImGui.InputFloat("Min", ref min);
        ImGui.SameLine();
        ImGui.SetNextItemWidth(80);
        ImGui.InputFloat("Max", ref max);

        return new Util.FloatRange(min, max);
    }
}
