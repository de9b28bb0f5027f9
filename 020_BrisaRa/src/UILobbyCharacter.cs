/*
 * Animates a lobby character model that drops from a start point toward a middle point after an
 * entry delay, then leaves toward an end point after an exit delay once a game starts. Each enable
 * reparents the model to the start transform, restores its scale, plays the fall animation and
 * registers for the broadcast game-starting event, which disable deregisters. Update counts the
 * current delay down and then eases the model toward whichever target is current.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class UILobbyCharacter : MonoBehaviour
{
    public bool IsFalling { get; private set; }

    [SerializeField]
    private float _fallGuyMoveSpeed = 2f;
    [SerializeField]
    private GameObject _fallGuyGO;
    [SerializeField]
    private Transform _fallGuyStartPos;
    [SerializeField]
    private Transform _fallGuyMiddlePos;
    [SerializeField]
    private Transform _fallGuyEndPos;
    [SerializeField]
    private float _entryDelay;
    [SerializeField]
    private float _exitDelay;
    [SerializeField]
    private float _animationOffset;

    private float _currentDelay;
    private Transform _currentTarget;
    private Animator _animator;
    private int _fallAnimationHash = Animator.StringToHash("FG_Jump_Fall_A");

    private Vector3 _originalScale;

    private Events.EventSystem.Handle _gameStartingEvent;
    public bool PartyStateIsMatchmaking = false;
    

    private FallGuysCharacterInitialiser _fallGuysInitialiser;

    private FallguyCustomisationHandler _fallGuyCustomisationHandler;

	private void Awake()
    {
        if (_fallGuyGO)
        {
            _originalScale = _fallGuyGO.transform.localScale;
            _fallGuysInitialiser = _fallGuyGO.GetComponent<FallGuysCharacterInitialiser>();
        }
    }

    private void OnEnable()
    {
        ResetFallGuy();
        _currentDelay = _entryDelay;
        _gameStartingEvent = Events.Broadcaster.Instance.Register<BrisaRa.OnGameStartingEvent>(OnGameStarting);
    }

    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister(_gameStartingEvent);
    }

    private void Update()
    {
        if (_currentDelay > 0)
        {
            _currentDelay -= Time.deltaTime;
        }
        else if(_fallGuyGO)
        {
            // Lerping by deltaTime times speed closes a fixed share of the remaining gap each
            // frame, so the model slows near the target without exactly landing. At speed 2 and
            // 0.016 s per frame it covers 3.2% of the gap.
            _fallGuyGO.transform.position = Vector3.Lerp(_fallGuyGO.transform.position, _currentTarget.position, Time.deltaTime * _fallGuyMoveSpeed);
        }
    }

    public void SetFallGuyGameObject(GameObject fallGuy)
    {
        _fallGuyGO = fallGuy;
        _originalScale = _fallGuyGO.transform.localScale;
        _fallGuysInitialiser = _fallGuyGO.GetComponent<FallGuysCharacterInitialiser>();
        _fallGuyCustomisationHandler = _fallGuyGO.GetComponent<FallguyCustomisationHandler>();
    }

    public void SetCostume(CustomisationSelections customisationSelection)
    {
        // Applying the customisation waits until the initialiser reports the model is initialised.
        _fallGuysInitialiser.ExecuteWhenInitialised(() => Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(_fallGuyGO, customisationSelection, -1));
    }

    private void ResetFallGuy()
    {
        IsFalling = true;
        PartyStateIsMatchmaking = false;
        _currentTarget = _fallGuyMiddlePos;

        if (_fallGuyCustomisationHandler != null)
        {
            _fallGuyCustomisationHandler.SetCostumeMeshRendererUpdateOffscreen(true);    
        }

        if (_fallGuyGO)
        {
            // Parenting under the start transform with zero local position and identity rotation
            // puts the model exactly at the start point.
            _fallGuyGO.transform.parent = _fallGuyStartPos;
            _fallGuyGO.transform.localPosition = Vector3.zero;
            _fallGuyGO.transform.localRotation = Quaternion.identity;
            _fallGuyGO.transform.localScale = _originalScale;

            // Before initialisation the animator is fetched and the animation played from the
            // Initialised callback; afterwards this happens at once.
            if (!_fallGuysInitialiser.IsInitialised)
            {
                _fallGuysInitialiser.Initialised += () =>
                {
                    _animator = _fallGuyGO.GetComponent<Animator>();
                    _animator.Play(_fallAnimationHash, 0, _animationOffset);
                };
            }
            else
            {
                _animator = _fallGuyGO.GetComponent<Animator>();
                _animator.Play(_fallAnimationHash, 0, _animationOffset);
            }
        }
    }

    public void TransitionOutFallGuy()
    {
        // IsFalling makes this run once per reset: later calls, including repeated game-starting
        // events, are ignored until the next enable.
        if (IsFalling)
        {
            _currentDelay = _exitDelay;
            _currentTarget = _fallGuyEndPos;
            IsFalling = false;
        }
    }

    public void OnGameStarting(BrisaRa.OnGameStartingEvent e)
    {
        TransitionOutFallGuy();
    }
}
