/*
 * Steers an automated client at random. Each MatchBehaviour call lasts one frame; it refreshes the
 * heading every four seconds and, every two seconds, picks jump, dive or nothing. The cooldowns
 * tick down by frame time and carry over between calls in this object.
 */
using System.Collections;
using UnityEngine;

public class LocalAutomatedClientRandomBehaviour: ILocalAutomatedClientBehaviour
{
    private enum RandomActions { JUMP, DIVE, NONE };
    
    private LocalAutomatedClient _client;
    private Vector3 _targetDirection;
    
    private float _randomActionCooldown = _randomActionSeconds;
    private float _randomDirectionCooldown = 4;
    
    private bool _isGrabbing = false;
    
    private const int _randomActionSeconds = 2;

    public void Init(LocalAutomatedClient client)
    {
        _client = client;
    }

    public IEnumerator MatchBehaviour()
    {
        // Until the first four-second countdown runs out, the heading stays the zero vector, so
        // the character starts idle.
        if(_randomDirectionCooldown < 0)
        {
            _targetDirection = AssignRandomDirection();
            _randomDirectionCooldown = 4;
        }
        else
        {
            _randomDirectionCooldown -= Time.deltaTime;
        }
        
        _client.CharacterController.SetInputDirection(_targetDirection);
        DoRandomAction();
        
        yield return null;
    }
    
    private Vector3 AssignRandomDirection()
    {
        // Both components lie in -1..1 and the result is not normalised, so its length varies from
        // 0 up to about 1.41.
        float x = Random.Range(-1f,1f);
        float z = Random.Range(-1f,1f);
        Vector3 newPos = new Vector3(x,0,z);
        
        return newPos;
    }

    private void DoRandomAction()
    {
        _randomActionCooldown -= Time.deltaTime;
        if (_randomActionCooldown < 0)
        {
            // The integer Range excludes its maximum, so it gives 0, 1 or 2 for the three names;
            // NONE falls through the switch and does nothing.
            int actionIndex = Random.Range(0, System.Enum.GetNames(typeof(RandomActions)).Length);
            RandomActions actionToUse = (RandomActions)actionIndex;
            
            switch (actionToUse)
            {
                case RandomActions.DIVE: _client.CharacterController.Dive();
                    break;

                case RandomActions.JUMP: _client.CharacterController.Jump();
                    break;
            }

            _randomActionCooldown = _randomActionSeconds;
        }
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }
}
