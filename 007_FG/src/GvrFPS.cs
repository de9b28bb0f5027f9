/*
 * Draws a debug overlay showing frame rate, frame time, physics rate, a clock and network
 * statistics, and can record frame rate samples to a CSV file. Event handlers registered in Awake
 * set its state: visibility toggles, recording start and stop, the network info delegate, the
 * application RTT and disconnection details. LateUpdate reads that state every frame and smooths
 * the values. It rewrites a label only when its value changes or moves past a tolerance. Network
 * rates come from per-frame differences of cumulative transport counters multiplied by the
 * smoothed frame rate, then averaged. A recording collects samples while active and is exported
 * and cleared when stopped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FG.Common;
using FG.Common.CatapultServices;
using FGDebug;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fallguys Stats
/// </summary>
public class GvrFPS : MonoBehaviour
{
	/// <summary>
	/// Physics tick rate label, refreshed together with the clock label.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI fixedUpdateTimeText = null;
	// Update is called once per frame
	void LateUpdate ()
	{		
		// Runs every frame while the object is active: frame stats first, then network stats only
		// when connected and not flagged as disconnected.
		const float deltaTimeScale = 1f / MS_PER_SEC;
		float deltaTimeSeconds = Time.unscaledDeltaTime;
		// Exponential smoothing weight: at 60 FPS dt is about 0.0167, so interp is about 0.032 and
		// the shown fps moves roughly 3% toward the instantaneous value each frame; a long hitch
		// moves it much further.
		float interp = deltaTimeSeconds / (0.5f + deltaTimeSeconds);
		float currentFps = 1.0f / deltaTimeSeconds;
		fps = Mathf.Lerp(fps, currentFps, interp);
		// Dividing by 1/1000 converts seconds to milliseconds, e.g. 0.0167 s gives 16.7 ms.
		float curMsf = deltaTimeSeconds / deltaTimeScale;

		sbFps.Clear();

		// Fires when the wall-clock second changes, so the clock and physics labels refresh about
		// once per second; the MinValue start forces the first frame through.
		if (_lastTimestamp.Second != DateTime.UtcNow.Second)
		{
			sbFps.Clear();
			sbFps.AppendFormat("Time (UTC): {0}", DateTime.UtcNow.ToLongTimeString());
			timeText.text = sbFps.ToString();

			_lastTimestamp = DateTime.UtcNow;

			sbFps.Clear();
			// E.g. a fixedDeltaTime of 0.02 shows 50 Hz.
			sbFps.AppendFormat("Physics (Hz): {0}", (1f / Time.fixedDeltaTime).ToString());
			fixedUpdateTimeText.text = sbFps.ToString();
		}

		// Labels are rewritten only when the value moved more than 0.1, so text is not rebuilt
		// every frame; the MaxValue starting values force the first write.
		if (Math.Abs(_lastMsf - curMsf) > Tolerance)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0:0.0} msf", curMsf);
			mfsText.text = sbFps.ToString();
			_lastMsf = curMsf;
		}
		
		if(Math.Abs(_lastFps - fps) > Tolerance)
		{
			// Thresholds 55 and 50: 60 FPS is green, 52 yellow, 48 red.
			string color = GetColorForLess(fps, FpsWarning, FpsError);
			sbFps.Clear();
			sbFps.AppendFormat("<color={1}>{0:0} FPS</color>", fps, color);
			fpsText.text = sbFps.ToString();
			_lastFps = fps;

			sbFps.Clear();
			sbFps.AppendFormat("(Min): {0:0}, (Max): {1:0}, (Avg): {2:0} FPS", _minFps, _maxFps, _averageFps.CurrentValue);
			fpsDetailText.text = sbFps.ToString();

			// Samples are added only on frames where the fps label changed, not on every frame.
			if(_performanceCaptureOn)
			{
				_performanceList.Add(new PerformanceData(DateTime.UtcNow, fps, curMsf));
			}
		}

		// Extremes track the smoothed fps, not the raw per-frame rate.
		if(fps < _minFps)
		{
			_minFps = fps;
		}
		else if(fps > _maxFps)
		{
			_maxFps = fps;
		}
		_averageFps.Update(fps);
		
		if (!NetworkingData.Instance.IsConnected)
		{
			SwitchNetworkText(false);
			return;
		}

		// Shows the disconnection details once in the quality label, which is re-enabled after
		// SwitchNetworkText hid it; the flag stops the text being rebuilt every frame.
		if (HasBeenDisconnected)
		{
			if (!_disconnectionRecorded)
			{
				SwitchNetworkText(false);
				sbDisconnected.Clear();
				sbDisconnected.AppendFormat(DISCONNECTED_TEXT_FORMAT, PlayerId, ErrorCode.ToString(), TimeStamp.ToShortTimeString());
				qualityText.enabled = true;
				qualityText.text = sbDisconnected.ToString();
				_disconnectionRecorded = true;
			}
			return;
		}
		// Cleared on any frame that reaches live stats, so a later disconnection is shown again.
		_disconnectionRecorded = false;

		int bytesSent;
		int packetsSent;
		int packetsReceived;
		FG_NetworkManager.NetworkInfo ni;
		if (!GatherNetInfo(out bytesSent, out packetsSent, out packetsReceived, out ni))
		{
			SwitchNetworkText(false);
			return;
		}
		SwitchNetworkText(true);

		// Per-frame delta of a cumulative counter, clamped at zero in case the counter goes down.
		int outBytes = Mathf.Max(bytesSent - lastTotalBytesSent, 0);
		// Bytes per frame times frames per second gives bytes per second, then times 8 over 1000
		// gives kilobits: 250 bytes at 60 FPS is 120 Kbps.
		float kBitsOut = outBytes * fps * 8.0f / MS_PER_SEC;
		lastTotalBytesSent = bytesSent;
		averagedBytesSent.Update(kBitsOut);

		// Integer values are compared exactly, so any change rewrites the label.
		if (_lastUnityRTT != ni.rtt)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0}ms RTT (Unity)", ni.rtt);
			unityRTTText.text = sbFps.ToString();
			_lastUnityRTT = ni.rtt;
		}

		// Both fields start at int.MaxValue, so this label stays unwritten until an application
		// RTT event arrives.
		if (_applicationRTTms!= _lastApplicationRTTms)
		{
			sbFps.Clear().AppendFormat("{0}ms RTT (application)", _applicationRTTms);
			applicationRTTText.text = sbFps.ToString();
			_lastApplicationRTTms = _applicationRTTms;
		}

		if (Math.Abs(_lastKbps - averagedBytesSent.CurrentValue) > Tolerance)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0:0} Kbps out", averagedBytesSent.CurrentValue);
			kbpsText.text = sbFps.ToString();
			_lastKbps = averagedBytesSent.CurrentValue;
		}

		if(_lastLoss != ni.packetLoss)
		{
			sbFps.Clear();
			sbFps.AppendFormat("Out - Total: {0}", ni.packetLoss);
			outTotalText.text = sbFps.ToString();
			_lastLoss = ni.packetLoss;
		}

		if(_lastOutPercent != ni.outPacketLossPercent)
		{
			string color = GetColorForGreater(ni.outPacketLossPercent, OverflowPercentWarning, OverflowPercentError);
			sbFps.Clear();
			sbFps.AppendFormat("<color={1}>Out: {0}%</color>", ni.outPacketLossPercent, color);
			outPercentText.text = sbFps.ToString();
			_lastOutPercent = ni.outPacketLossPercent;
		}

		// The last value starts as Disconnected, so the first different quality is written.
		if(_lastQuality != ni.stateQuality)
		{

			string qualityColor;
			// Medium shows yellow, Extreme red and every other quality green.
			switch (ni.stateQuality)
			{
				case FG_NetworkManager.NetConnQuality.Medium:
					qualityColor = "yellow";
					break;
				case FG_NetworkManager.NetConnQuality.Extreme:
					qualityColor = "red";
					break;
				default:
					qualityColor = "green";
					break;
			}

			sbFps.Clear();
			sbFps.AppendFormat("<color={1}>Net Quality: {0}</color>", ni.stateQuality.ToString(), qualityColor);
			qualityText.text = sbFps.ToString();
			_lastQuality = ni.stateQuality;
		}


		int totalPacketsSent = Mathf.Max(packetsSent - lastTotalPacketsSent, 0);
		// Packets this frame times fps, e.g. 2 packets at 60 FPS is 120 packets/s.
		float pps = totalPacketsSent * fps;
		lastTotalPacketsSent = packetsSent;
		averagedPacketsSent.Update(pps);

		if (Math.Abs(_lastPacketsPSSent - averagedPacketsSent.CurrentValue) > Tolerance)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0:0} packets/s out", averagedPacketsSent.CurrentValue);
			packetsSentpsText.text = sbFps.ToString();
			_lastPacketsPSSent = averagedPacketsSent.CurrentValue;
		}

		int totalPacketsReceived = Mathf.Max(packetsReceived - lastTotalPacketsReceived, 0);
		float ppsRecv = totalPacketsReceived * fps;
		lastTotalPacketsReceived = packetsReceived;
		averagedPacketsRecv.Update(ppsRecv);

		if(Math.Abs(_lastPacketsPSRecv - averagedPacketsRecv.CurrentValue) > Tolerance)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0:0} packets/s in", averagedPacketsRecv.CurrentValue);
			packetsRecvpsText.text = sbFps.ToString();
			_lastPacketsPSRecv = averagedPacketsRecv.CurrentValue;
		}

		// Received bytes come from the delegate's NetworkInfo rather than the transport, and are
		// converted the same way as sent bytes.
		int totalBytesRecv = Mathf.Max(ni.totalBytesReceived - lastTotalBytesRecv, 0);
		float kBitsRecv = totalBytesRecv * fps * 8.0f / MS_PER_SEC;
		lastTotalBytesRecv = ni.totalBytesReceived;
		averagedBytesRecv.Update(kBitsRecv);

		if(Math.Abs(_lastKbpsIn - averagedBytesRecv.CurrentValue) > Tolerance)
		{
			sbFps.Clear();
			sbFps.AppendFormat("{0:0} Kbps in", averagedBytesRecv.CurrentValue);
			kbpsInText.text = sbFps.ToString();
			_lastKbpsIn = averagedBytesRecv.CurrentValue;
		}
	}

	/// <summary>
	/// Enables or disables the network labels as a group; the packets-per-second and Kbps-in labels
	/// are not in it and keep their last state and text.
	/// </summary>
	private void SwitchNetworkText(bool activate)
	{
		unityRTTText.enabled = activate;
		applicationRTTText.enabled = activate;
		kbpsText.enabled = activate;
		droppedText.enabled = activate;
		outTotalText.enabled = activate;
		lastPingText.enabled = activate;
		outPercentText.enabled = activate;
		inPercentText.enabled = activate;
		qualityText.enabled = activate;
	}

	/// <summary>
	/// Higher is worse: above error is red, above warning yellow, otherwise green; a value equal to
	/// a threshold gets the milder color.
	/// </summary>
	private string GetColorForGreater(float current, float warning, float error)
	{
		
		if (current > error)
		{
			return "red";
		}else if (current > warning)
		{
			return "yellow";
		}


		return "green";
	}

	/// <summary>
	/// Lower is worse, the mirror of GetColorForGreater.
	/// </summary>
	private string GetColorForLess(float current, float warning, float error)
	{
		if (current < error)
		{
			return "red";
		}
		else if (current < warning)
		{
			return "yellow";
		}


		return "green";
	}

	/// <summary>
	/// Returns false with zeroed outputs when the active transport has not started; without a
	/// registered delegate the NetworkInfo stays a default struct.
	/// </summary>
	private bool GatherNetInfo(out int bytesSent, out int packetsSent, out int packetReceived, out FG_NetworkManager.NetworkInfo niOut)
	{
		bytesSent = 0;
		packetsSent = 0;
		packetReceived = 0;
		niOut = new FG_NetworkManager.NetworkInfo();

		if (!NetworkManager.activeTransport.IsStarted)
			return false;

		bytesSent = NetworkManager.activeTransport.GetOutgoingFullBytesCount();
		packetsSent = NetworkManager.activeTransport.GetOutgoingPacketCount();
		packetReceived = NetworkManager.activeTransport.GetIncomingPacketCountForAllHosts();
		if (onNetworkConnectionInfo != null)
		{
			niOut = onNetworkConnectionInfo();
		}
		return true;
	}

	/// <summary>
	/// Writes one row per sample keyed by the current round ID; the header holds spreadsheet
	/// formulas computing min, max and average over column B, the framerate column.
	/// </summary>
	private void ExportToCSV()
	{
		string minFps = @"=""Min Fps:"" & MIN(B:B)";
		string maxFps = @"=""Max Fps: "" & MAX(B:B)";
		string avgFps = @"=""Average Fps: "" & AVERAGE(B:B)";
		CSVManager.WriteCSVListToDisk<PerformanceData>("PerformanceData", NetworkGameData.currentGameOptions_._roundID,
			new string[] { "Timestamp", "Framerate", "Update time in ms", "", minFps, maxFps, avgFps },
			_performanceList, (entry) => { return $"{entry.Timestamp},{entry.FPS},{entry.MSF}"; });
		_performanceList.Clear();
	}

	/// <summary>
	/// Handlers are registered before the object hides itself, so the counter starts hidden and is
	/// shown by the toggle or recording events.
	/// </summary>
	private void Awake()
	{
		Events.Broadcaster.Instance.Register<GlobalDebug.DebugToggleFPSCounter>(ToggleFPSCounter);
		Events.Broadcaster.Instance.Register<GlobalDebug.DebugToggleMinimalisticFPSCounter>(ToggleMinimalisticFPSCounter);
		Events.Broadcaster.Instance.Register<SetConnectionInfoEvent>(HandleSetConnectionInfo);
		Events.Broadcaster.Instance.Register<SetApplicationLevelRTT>(HandleSetApplicationLevelRTT);
		Events.Broadcaster.Instance.Register<PlayerDisconnectedReasonEvent>(HandlePlayerDisconnectedReason);
		Events.Broadcaster.Instance.Register<GlobalDebug.DebugRecordPerformanceData>(RecordPerformanceData);
		Events.Broadcaster.Instance.Register<GlobalDebug.DebugStartRecordPerformanceData>(StartRecordPerformanceData);
		Events.Broadcaster.Instance.Register<GlobalDebug.DebugStopRecordPerformanceData>(StopRecordPerformanceData);
		Events.Broadcaster.Instance.Register<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);

		// Saved so the overlay handler can restore the position.
		_originalLoc = transform.position;

		// DontDestroyOnLoad only works on root objects, so a parented instance is left to its
		// scene.
		if(transform.parent == null)
		{
			DontDestroyOnLoad(gameObject);
		}
		gameObject.SetActive(false);
	}

	void OnEOSOverlayChange(OnEOSOverlayChangedEvent data)
	{
		if (data.isOverlayVisibleAndInputExclusive && Camera.main != null)
		{
			// Viewport x 0.5 is the horizontal middle of the screen, e.g. 960 on a 1920-pixel-wide
			// screen; only x moves.
			var vp = Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0, 0));
			transform.position = new Vector3(vp.x, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = _originalLoc;
		}
	}

	private void ToggleFPSCounter(GlobalDebug.DebugToggleFPSCounter toggleEvent)
	{
		gameObject.SetActive(!gameObject.activeSelf);
		// Remembers the user's choice so stopping a recording does not hide a counter shown by
		// hand.
		_keepActive = gameObject.activeSelf;
	}

	private void ToggleMinimalisticFPSCounter(GlobalDebug.DebugToggleMinimalisticFPSCounter toggleEvent)
	{
		bool inactive = false;

		// If the counter was hidden, it is shown and every other label is hidden, leaving only the
		// FPS label.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			_keepActive = true;
			inactive = true;
		}

		// Includes inactive children so labels hidden earlier can be turned back on.
		TextMeshProUGUI[] components = gameObject.GetComponentsInChildren<TextMeshProUGUI>(true);

		foreach (TextMeshProUGUI component in components)
		{
			if (component != fpsText)
			{
				// When the counter was already visible, each label other than fpsText flips its
				// own state.
				component.gameObject.SetActive(!inactive && !component.gameObject.activeSelf);
			}
		}
	}

	private void RecordPerformanceData(GlobalDebug.DebugRecordPerformanceData toggleEvent)
	{
		if(_performanceCaptureOn)
		{
			// The argument is passed as default because the start and stop handlers ignore it.
			StopRecordPerformanceData(default);
		}
		else
		{
			StartRecordPerformanceData(default);
		}
	}

	private void StartRecordPerformanceData(GlobalDebug.DebugStartRecordPerformanceData data)
	{
		// Sentinels make the first sample an extreme; the object is activated so LateUpdate runs
		// and collects samples.
		_minFps = float.MaxValue;
		_maxFps = float.MinValue;
		_averageFps.Reset(0f);
		_performanceList.Clear();
		_performanceCaptureOn = true;
		gameObject.SetActive(true);
	}

	private void StopRecordPerformanceData(GlobalDebug.DebugStopRecordPerformanceData data)
	{
		// Only acts while recording, so a stop event without a recording exports nothing.
		if (_performanceCaptureOn)
		{
			ExportToCSV();
			_performanceList.Clear();
			_performanceCaptureOn = false;
			if (!_keepActive)
			{
				gameObject.SetActive(false);
			}
		}
	}

	private void HandleSetConnectionInfo(SetConnectionInfoEvent evt)
	{
		// Replaces the delegate GatherNetInfo calls and clears the disconnected flag so live
		// network stats resume.
		onNetworkConnectionInfo = evt._onNetworkConnectionInfo;
		HasBeenDisconnected = false;
	}
	
	private void HandleSetApplicationLevelRTT(SetApplicationLevelRTT obj)
	{
		// Seconds to whole milliseconds, truncated: 0.0456 s gives 45 ms.
		_applicationRTTms = (int)(obj.applicationLevelRttS * MS_PER_SEC);
	}

	private void HandlePlayerDisconnectedReason(PlayerDisconnectedReasonEvent evt)
	{
		PlayerId = evt.PlayerId;
		ErrorCode = evt.ErrorCode;
		TimeStamp = evt.TimeStamp;
		// Picked up by LateUpdate, which shows these details once.
		HasBeenDisconnected = true;
	}

	/// <summary>
	/// Event carrying the delegate that supplies NetworkInfo each frame.
	/// </summary>
	public struct SetConnectionInfoEvent : Events.IEvent
	{
		public OnNetworkConnectionInfo _onNetworkConnectionInfo { get; private set; }
		public SetConnectionInfoEvent(OnNetworkConnectionInfo connectionInfo)
		{
			_onNetworkConnectionInfo = connectionInfo;
		}
	}

	// Delegate for onNetworkConnectionInfo
	public delegate FG_NetworkManager.NetworkInfo OnNetworkConnectionInfo();
	/// <summary>
	/// Set by HandleSetConnectionInfo, which replaces any earlier delegate rather than adding to
	/// it.
	/// </summary>
	public event OnNetworkConnectionInfo onNetworkConnectionInfo;

	public struct SetApplicationLevelRTT : Events.IEvent
	{
		public float applicationLevelRttS;
		public float applicationLevelInclusiveRttS;
	}


	/// <summary>
	/// One CSV row: time, smoothed fps and frame time in ms.
	/// </summary>
	private struct PerformanceData
	{
		public DateTime Timestamp;
		public float FPS;
		public float MSF;

		public PerformanceData(DateTime timestamp, float fps, float msf)
		{
			Timestamp = timestamp;
			FPS = fps;
			MSF = msf;
		}
	}

	/// <summary>
	/// Seed for the smoothed frame rate, so the display starts at 60 and converges from there.
	/// </summary>
	float fps = 60.0f;
	/// <summary>
	/// Previous cumulative counters, used to compute per-frame deltas.
	/// </summary>
	int lastTotalBytesSent = 0;
	int lastTotalPacketsSent = 0;
	int lastTotalPacketsReceived = 0;
	int lastTotalBytesRecv = 0;
	MovingAverage averagedBytesSent = new MovingAverage(1.0f / 60.0f);
	MovingAverage averagedPacketsSent = new MovingAverage(1.0f / 60.0f);
	MovingAverage averagedPacketsRecv = new MovingAverage(1.0f / 60.0f);
	MovingAverage averagedBytesRecv = new MovingAverage(1.0f / 60.0f);

	public Color textColor = Color.white;
	/// <summary>
	/// Shared builder reused for every label string.
	/// </summary>
	StringBuilder sbFps = new StringBuilder(128);
	StringBuilder sbDisconnected = new StringBuilder(128);

	[SerializeField]
	private TextMeshProUGUI timeText = null;

	[SerializeField]
	private TextMeshProUGUI mfsText = null;

	[SerializeField]
	private TextMeshProUGUI fpsText = null;
	[SerializeField]
	private TextMeshProUGUI fpsDetailText = null;
	[SerializeField]
	private TextMeshProUGUI unityRTTText = null;
	[SerializeField]
	private TextMeshProUGUI applicationRTTText = null;
	[SerializeField]
	private TextMeshProUGUI kbpsText = null;
	[SerializeField]
	private TextMeshProUGUI droppedText = null;
	[SerializeField]
	private TextMeshProUGUI outTotalText = null;
	[SerializeField]
	private TextMeshProUGUI lastPingText = null;
	[SerializeField]
	private TextMeshProUGUI outPercentText = null;
	[SerializeField]
	private TextMeshProUGUI inPercentText = null;
	[SerializeField]
	private TextMeshProUGUI qualityText = null;
	[SerializeField]
	private TextMeshProUGUI packetsSentpsText = null;
	[SerializeField]
	private TextMeshProUGUI packetsRecvpsText = null;
	[SerializeField]
	private TextMeshProUGUI kbpsInText = null;

	List<TextMeshProUGUI> textList;

	List<PerformanceData> _performanceList = new List<PerformanceData>();
	bool _performanceCaptureOn = false;
	DateTime _lastTimestamp = DateTime.MinValue;
	/// <summary>
	/// Minimum change before a float label is rewritten.
	/// </summary>
	const float Tolerance = 0.1f;
	float _lastMsf = float.MaxValue;
	float _lastFps = float.MaxValue;
	float _minFps = float.MaxValue;
	float _maxFps = float.MinValue;
	const float FpsWarning = 55.0f;
	const float FpsError = 50.0f;
	MovingAverage _averageFps = new MovingAverage(1.0f / 60.0f);
	int _lastUnityRTT = int.MaxValue;
	int _lastApplicationRTTms = int.MaxValue;
	float _lastKbps = float.MaxValue;
	float _lastPacketsPSSent = float.MaxValue;
	float _lastPacketsPSRecv = float.MaxValue;
	float _lastKbpsIn = float.MaxValue;
	int _lastLoss = int.MaxValue;
	int _lastOutPercent = int.MaxValue;
	int _lastInPercent = int.MaxValue;
	FG_NetworkManager.NetConnQuality _lastQuality = FG_NetworkManager.NetConnQuality.Disconnected;
	const float LossPercentWarning = 5.0f;
	const float LossPercentError = 10.0f;
	const float OverflowPercentWarning = 5.0f;
	const float OverflowPercentError = 10.0f;
	bool _disconnectionRecorded = false;

	private bool HasBeenDisconnected { get; set; } = false;
	private string PlayerId { get; set; }
	private EnumDisconnectReasonForced ErrorCode { get; set; }
	private DateTime TimeStamp { get; set; }

	/// <summary>
	/// Puts the player id, error code name and disconnection time each on its own line.
	/// </summary>
	private const string DISCONNECTED_TEXT_FORMAT = "\nPlayer: {0:0} \nError: {1:0}\nTime: {2:0}";
	/// <summary>
	/// Used both for the seconds-to-ms conversion and as the bits-to-kilobits divisor.
	/// </summary>
	private const float MS_PER_SEC = 1000.0f;

	private int _applicationRTTms = int.MaxValue;
	private Vector3 _originalLoc;
	/// <summary>
	/// True when the user showed the counter by toggle; stopping a recording then leaves it
	/// visible.
	/// </summary>
	private bool _keepActive;

}
