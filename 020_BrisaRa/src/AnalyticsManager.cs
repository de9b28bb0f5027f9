/*
 * Runs a fixed set of analytics processors for the game's lifetime. The first instance to wake
 * becomes the global instance, survives scene loads and builds five built-in processors. It
 * forwards Unity's Start, each frame's delta time and OnDestroy to every processor as Start,
 * Update and End. Processors can be added or removed at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using BrisaRa;

public class AnalyticsManager: MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    [DefaultToFirstInstance]
    private PlayerProfile _playerProfile;
    private List<IAnalyticProcessor> analyticsProcessor = new List<IAnalyticProcessor>();

    private static AnalyticsManager _instance = null;
    public static AnalyticsManager Instance { get => _instance; }

    private bool _startCalled = false;

    private void Awake()
    {
        // A second instance disables itself, so Start and Update never run on it. Its list stays
        // the empty one from the field initialiser.
        if (_instance != null)
        {
            enabled = false;
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this);

        BuildProcessorList();
    }

    private void Start()
    {
        foreach (IAnalyticProcessor processor in analyticsProcessor)
        {
            processor.Start();
        }
        _startCalled = true;
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach (IAnalyticProcessor processor in analyticsProcessor)
        {
            processor.Update(deltaTime);
        }
    }

    void OnDestroy()
    {
        foreach (IAnalyticProcessor processor in analyticsProcessor)
        {
            processor.End();
        }
    }

    private void BuildProcessorList()
    {
        analyticsProcessor = new List<IAnalyticProcessor>();
        analyticsProcessor.Add(new InGameEventsAnalyticProcessor());
        analyticsProcessor.Add(new SessionEventsAnalyticProcessor());
        analyticsProcessor.Add(new RoundEventsAnalyticProcessor(_playerProfile));
        analyticsProcessor.Add(new PrivateLobbiesAnalyticProcessor());
        analyticsProcessor.Add(new RoundPerformanceAnalyticProcessor());
    }

    public void AddProcessor(IAnalyticProcessor processor)
    {
        analyticsProcessor.Add(processor);

        // A processor added after Start is started here. One added before that is started by Start
        // along with the built-in ones.
        if (_startCalled)
        {
            processor.Start();
        }
    }

    public void RemoveProcessor(IAnalyticProcessor processor)
    {
        analyticsProcessor.Remove(processor);
        processor.End();
    }
}
