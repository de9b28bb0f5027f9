/*
 * Applies debug performance overrides to remote player characters, driven by the serialized
 * toggles below. RegisterCharacter caches the component references of each remote character.
 * ApplyControls then pushes the current toggle values onto every cached character: collision,
 * kinematic state, upper body, solver iterations, animator, IK and costume shadows.
 * EnablePerformanceTool sets ApplyPerformanceControls and shows or hides a tool prefab instance,
 * enabling mouse input when it is shown. Hiding the tool also clears the registered characters, so
 * they must be registered again before ApplyControls affects anything.
 */
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class PerformanceManager : Singleton<PerformanceManager>
{
    /// <summary>
    /// Holds component references looked up once in RegisterCharacter, so ApplyControlsToCharacter
    /// does not search for them each time it runs.
    /// </summary>
    public class CharacterObject
    {
        public Transform _transform;
        public FG.Common.Character.RagdollController _ragdollController;
        public FallGuysCharacterController _characterController;
        public FG.Common.FallguyCustomisationHandler _fallguyCustomisationHandler;
        public Rigidbody _rigidBody;
    }

    [SerializeField]
    Transform _performanceToolPrefab;

    int _guiCurrY;

    [SerializeField]
    bool _applyPerformanceControls = false;

    public bool ApplyPerformanceControls { get { return _applyPerformanceControls; } set { _applyPerformanceControls = value; } }

    [SerializeField]
    bool _disableAllRagdolls = false;

    public bool DisableAllRagdolls { get { return _disableAllRagdolls; } set { _disableAllRagdolls = value; } }

    [SerializeField]
    bool _disableAllCharacterCollision = false;

    public bool DisableAllCharacterCollision { get { return _disableAllCharacterCollision; } set { _disableAllCharacterCollision = value; } }

    [SerializeField]
    bool _disableAllUpperBodies = false;

    public bool DisableAllUpperBodies { get { return _disableAllUpperBodies; } set { _disableAllUpperBodies = value; } }

    [SerializeField]
    bool _disableAllCharacterIK = false;

    public bool DisableAllCharacterIK { get { return _disableAllCharacterIK; } set { _disableAllCharacterIK = value; } }

    [SerializeField]
    bool _disableCostumeShadows = false;

    public bool DisableCostumeShadows { get { return _disableCostumeShadows; } set { _disableCostumeShadows = value; } }

    [SerializeField]
    bool _disableAllCharacterAnims = false;

    public bool DisableAllCharacterAnims { get { return _disableAllCharacterAnims; } set { _disableAllCharacterAnims = value; } }

    [SerializeField]
    bool _forceSolverIterations = false;

    public bool ForceSolverIterations { get { return _forceSolverIterations; } set { _forceSolverIterations = value; } }

    [SerializeField]
    int _numSolverIterations = 6;

    public int NumSolverIterations { get { return _numSolverIterations; } set { _numSolverIterations = value; } }

    [SerializeField]
    bool _forceCharacterGFXLod = false;

    public bool ForceCharacterGFXLod { get { return _forceCharacterGFXLod; } set { _forceCharacterGFXLod = value; } }

    [SerializeField]
    int _characterGFXLod = 3;

    public int CharacterGFXLod { get { return _characterGFXLod; } set { _characterGFXLod = value; } }

    /// <summary>
    /// Instance of _performanceToolPrefab, or null while the tool is hidden; EnableTool uses it as
    /// a guard, so repeated on or off calls neither spawn a second copy nor destroy twice.
    /// </summary>
    Transform _perfTool = null;

    /// <summary>
    /// Contains only characters whose controller reports IsRemoteCharacterOnClient; Reset empties
    /// it.
    /// </summary>
    List<CharacterObject> _characters = new List<CharacterObject>();

    public int GetNumCharacters()
    {
        return _characters.Count;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers alter what
    /// ApplyControls iterates, and changing it during that foreach throws.
    /// </summary>
    public List<CharacterObject> GetCharacters()
    {
        return _characters;
    }

    public static void EnablePerformanceTool(bool onOff)
    {
        // Does nothing when there is no instance; otherwise the flag is set before the tool is
        // created or destroyed.
        PerformanceManager instance = PerformanceManager.Instance;
        if (instance != null)
        {
            instance.ApplyPerformanceControls = onOff;
            instance.EnableTool(onOff);
        }
    }

    public static bool IsApplyingPerformanceOverrides()
    {
        if (PerformanceManager.Instance != null) return PerformanceManager.Instance.ApplyPerformanceControls;

        return false;
    }

    /// <summary>
    /// Does not check ApplyPerformanceControls itself; calling it with every toggle false restores
    /// collision, non-kinematic bodies, default solver iterations, animators, IK and costume
    /// shadows.
    /// </summary>
    public void ApplyControls()
    {
        //Only apply it to the other players characters, not *this* character
        foreach (CharacterObject character in _characters)
        {
            ApplyControlsToCharacter(character);
        }
    }

    private void ApplyControlsToCharacter(CharacterObject character)
    {
        Rigidbody rb = character._rigidBody;

        if (_disableAllCharacterCollision)
        {
            rb.detectCollisions = false;
            //Also set it to kinematic as it will avoid body slides from getting shoved by others
            rb.isKinematic = true;
        }
        else
        {
            // Sets isKinematic to false whatever its earlier state, so turning the toggle off
            // undoes the kinematic change made above.
            rb.detectCollisions = true;
            rb.isKinematic = false;
        }

        if (null != character._ragdollController) character._ragdollController.EnableUpperBody(!_disableAllUpperBodies);
        else Debug.Log("Character " + character._transform.name + " hasn't got a ragdoll controller assigned");

        // With _forceSolverIterations true and _numSolverIterations 6, each body uses 6
        // iterations; otherwise it gets Physics.defaultSolverIterations from the project physics
        // settings.
        if (_forceSolverIterations) rb.solverIterations = _numSolverIterations;
        else rb.solverIterations = Physics.defaultSolverIterations;

        // The toggles are inverted on assignment: _disableAllCharacterAnims true gives
        // Animator.enabled false.
        character._characterController.Animator.enabled = !_disableAllCharacterAnims;

        // Expects GrabController and its IKController to be assigned; only the ragdoll controller
        // has a null check here.
        character._characterController.GrabController.IKController.EnableIK(!_disableAllCharacterIK);
        character._characterController.ForceCostumeShadows(!_disableCostumeShadows);
    }

    /// <summary>
    /// A null transform is ignored. The object must carry FallGuysCharacterController, because
    /// IsRemoteCharacterOnClient is read without a check. Nothing checks for duplicates, so a
    /// transform registered twice gets the same settings applied twice.
    /// </summary>
    public void RegisterCharacter(Transform fallguy)
    {
        if (null != fallguy)
        {
            CharacterObject character = new CharacterObject();

            character._transform = fallguy;

            // This is searched for in children, while the other three components must sit on the
            // root object itself.
            character._ragdollController = fallguy.GetComponentInChildren<FG.Common.Character.RagdollController>();
            character._characterController = fallguy.GetComponent<FallGuysCharacterController>();
            character._fallguyCustomisationHandler = fallguy.GetComponent<FG.Common.FallguyCustomisationHandler>();
            character._rigidBody = fallguy.GetComponent<Rigidbody>();

            //Only remote characters are tweaked, never the local player controller objects
            if (character._characterController.IsRemoteCharacterOnClient) _characters.Add(character);
        }
    }

    public void Reset()
    {
        _characters.Clear();
    }

    public void EnableTool(bool onOff)
    {
        if (onOff)
        {
            if (null == _perfTool)
            {
                _perfTool = Instantiate(_performanceToolPrefab);
                EnableMouseInput(true);
            }
        }
        else
        {
            if (null != _perfTool)
            {
                // Clears the character list before destroying the tool, so later ApplyControls
                // calls reach no one until characters register again.
                Reset(); 
                Destroy(_perfTool.gameObject);
                _perfTool = null;
                EnableMouseInput(false);
            }
        }
    }

    void EnableMouseInput(bool onOff)
    {
        // Enables or disables the mouse maps of Rewired player 0, passing 0 as the map category.
        Player player = ReInput.players.GetPlayer(0);
        if (player != null) player.controllers.maps.SetMapsEnabled(onOff, ControllerType.Mouse, 0);

        // Only enabling changes the cursor, taking it out of game mode and making it visible;
        // disabling leaves the cursor state as it is.
        if (onOff)
        {
            if (CursorManager.Instance.gameMode)
            {
                CursorManager.Instance.gameMode = false;
                CursorManager.Instance.cursorVisible = true;
            }
        }
    }
}
