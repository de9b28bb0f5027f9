/*
 * Drives a locally simulated player. On Awake it picks a behaviour, attaches a new
 * AutomationCharacterController, hands itself to the behaviour and starts a coroutine that keeps
 * running the behaviour's match routine while the client is alive. Stop and Begin control that
 * loop through the shared alive flag.
 */
using System.Collections;
using Rennelor.Automation.FG.Utility;
using UnityEngine;
using BrisaRa;

public class LocalAutomatedClient:MonoBehaviour
{
    // Add behaviours below and keep the names consistent between each behaviour class, the inspector elements and switch statement
    public enum BehaviourSetting
    {
        None = 0,
        Random = 1,
        Grab = 2,
        GrabIdle =3,
        Jump=4,
        Dive=5,
        Emote=6,
        Qualify=7,
        Eliminate=8,
        Soak=9,
        Bundle=10,
        ViewStore=11,
    }

    private bool _isAlive = true;
    
    public AutomationCharacterController CharacterController;
    public StressTestCharacterController StresstestCharacterController;
    public BehaviourSetting SelectedBehaviour;

    ILocalAutomatedClientBehaviour _behaviour;

    void Awake()
    {
        SelectedBehaviour = BehaviourSetting.Random;
        _behaviour = LoadBehaviour(SelectedBehaviour);
    
        // Created before the behaviour's routine first runs, because that routine reads this
        // controller through the client.
        CharacterController = gameObject.AddComponent<AutomationCharacterController>();
        CharacterController.Init(0);
       
        _behaviour.Init(this);
        
        StartCoroutine(AutomatedClientLoop());
    }

    public void Begin()
    {
        _isAlive = true;
        StartCoroutine(AutomatedClientLoop());
    }

    public void Stop()
    {
        // The loop exits only at its next check, after the running MatchBehaviour coroutine
        // finishes.
        _isAlive = false;
    }

    private ILocalAutomatedClientBehaviour LoadBehaviour( BehaviourSetting setting )
    {
        ILocalAutomatedClientBehaviour behaviour = null;
        
        // Random is the only setting with a case, so any other setting returns null.
        switch (setting)
        {
            case BehaviourSetting.Random: behaviour = new LocalAutomatedClientRandomBehaviour();
                break;
        }
        
        return behaviour;
    }

    public IEnumerator AutomatedClientLoop()
    {
        while (_isAlive)
        {
            yield return _behaviour.MatchBehaviour();
        }
    }
}
