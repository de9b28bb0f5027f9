/*
 * Plays 3D one-shot sounds at this wormhole when broadcast events report a teleport or a block on
 * its own game object. While enabled it listens for those events. At Start it reads the wormhole's
 * visuals data and force sphere, sets up the distance limit, and sends an audio parameter to a
 * sibling loop component if there is one. The block sound uses the shared distance check. The
 * teleport sound plays only while the game is playing and the listener is outside the target
 * wormhole's force sphere.
 */
using FG.Common;
using FG.Common.Audio;
using FMODUnity;
using Levels.Wormholes;
using UnityEngine;

namespace Audio
{
    public class WormholeAudio : FGBehaviour, IDistanceLimitAudio
    {
        // Constants
        const float _maxDistanceToListenerToPlaySound = 30f; // Max distance before the wormholes sound stop playing

        // Properties
        public SphereCollider ForceCollider => _forceCollider;
        public StudioListener Listener { get; set; }
        public Transform ObjectTransform { get; private set; }
        public float MaxDistanceToListenerToPlaySound => _maxDistanceToListenerToPlaySound;
        public float MaxDistanceToListenerToPlaySoundSqr { get; set; }

        private SphereCollider _forceCollider = null;
        // Fields
        private WormholeVisualsSO _visualsSO = null;

        private void OnEnable()
        {
            // Registering here and deregistering in OnDisable keeps the handlers paired with the
            // enabled state.
            Events.Broadcaster.Instance.Register<WormholeOnTeleportEvent>(TeleportEvent);
            Events.Broadcaster.Instance.Register<WormholeOnBlockedEvent>(BlockEvent);
        }

        private void OnDisable()
        {
            Events.Broadcaster.Instance.Deregister<WormholeOnTeleportEvent>(TeleportEvent);
            Events.Broadcaster.Instance.Deregister<WormholeOnBlockedEvent>(BlockEvent);
        }

        void Start()
        {
            var wormhole = GetComponent<COMMON_Wormhole>();
            _visualsSO = wormhole.VisualsSO;
            _forceCollider = wormhole.ForceColliderEvents.GetComponent<SphereCollider>();
            this.InitDistanceLimit();
            ObjectTransform = transform;
            GenericLoopAudio loop = GetComponent<GenericLoopAudio>();
            // The loop component is optional, so the parameter is only pushed when one is present.
            if (loop != null)
                loop.SetParameterValue(_visualsSO.AudioParameterValue);
        }

        public void TeleportEvent(WormholeOnTeleportEvent evt)
        {
            // Every WormholeAudio receives every event, so each one ignores events that are not
            // about its own game object.
            if (evt.ThisWormHole != this.gameObject)
                return;
            if (!ShouldPlayRemoteTeleportAudio(evt.CurrentTarget))
                return;
            // The sound is placed at this wormhole, even though the distance check used the
            // target.
            AudioManager.PlayOneShot(AudioManager.EventMasterData.VictoriaTeleport3D, transform.position);
        }

        public void BlockEvent(WormholeOnBlockedEvent evt)
        {
            if (evt.ThisWormHole != this.gameObject)
                return;
            if (!this.ShouldPlayAudio())
                return;
            AudioManager.PlayOneShot(AudioManager.EventMasterData.VictoriaTeleportBlock3D, transform.position);
        }

        bool ShouldPlayRemoteTeleportAudio(COMMON_Wormhole currentTarget)
        {
            // The target's own WormholeAudio supplies the radius; a missing listener, component or
            // collider means no sound.
            var wormholeAudio = currentTarget.GetComponent<WormholeAudio>();
            if (Listener == null || wormholeAudio == null || wormholeAudio.ForceCollider == null)
                return false;

            // Distance is measured from the target's position shifted by its projected force
            // direction. For example, with the target at the origin, a direction of (0,0,5) and
            // radius 3, a listener at (0,0,9) is 4 away and hears it, while one at (0,0,6) is 1
            // away and does not.
            var wormholePosition = currentTarget.CachedTransform.position
                + currentTarget.ProjectedForceDirection;
            var distToListener = (Listener.transform.position - wormholePosition).magnitude;
            return GameState.IsGamePlaying && distToListener > wormholeAudio.ForceCollider.radius;
        }
    }
}
