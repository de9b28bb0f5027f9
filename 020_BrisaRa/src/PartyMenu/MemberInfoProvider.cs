/*
 * Supplies the party member shown in a slot and loads that member's nameplate sprite. The local
 * variant reads the player's own profile, and the remote variant reads the assigned member. Create
 * adds the component and sets the fallback nameplate option. Each sprite load hands back a
 * loadable reference, which the provider holds until the next load or until it is destroyed.
 */
using System;
using FG.Common;
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace PartyMenu
{
    public abstract class MemberInfoProvider : MonoBehaviour
    {
        protected IPartyMember _member;
        public IPartyMember Member { get => _member; set => _member = value; }

        private NameplateOption _defaultNameplateOption;

        protected LoadableReference? _nameplateSpriteReference;

        public abstract bool CanProvideMemberGraphics { get; }

        /// <summary>
        /// Create is the only place _defaultNameplateOption is set. A provider added any other way
        /// has no fallback, so it reports a null sprite when the customisation has no nameplate.
        /// </summary>
        public static MemberInfoProvider Create<T>(GameObject gameObject, NameplateOption defaultNameplateOption) where T : MemberInfoProvider
        {
            T memberProvider = gameObject.AddComponent<T>();
            memberProvider._defaultNameplateOption = defaultNameplateOption;
            return memberProvider;
        }

        protected virtual void OnDestroy()
        {
            _nameplateSpriteReference.ReleaseReference();
        }
        
        public abstract void RequestPlayerCustomisationSprite(Action<Sprite> spriteAssignment);
        
        protected void RequestPlayerCustomisationSprite(CustomisationSelections customisation, Action<Sprite> spriteAssignment)
        {
            NameplateOption nameplateOption = _defaultNameplateOption;

            if (customisation is not null && customisation.NameplateOption != null)
            {
                nameplateOption = customisation.NameplateOption;
            }
            
            if (nameplateOption != null)
            {
                // The previous reference is released before the new one is stored, so a provider
                // keeps at most one; OnDestroy releases the last.
                nameplateOption.GetMenuDisplaySpriteWhenReady(this, (sprite, loadableReference) =>
                {
                    _nameplateSpriteReference.ReleaseReference();
                    _nameplateSpriteReference = loadableReference;
                    spriteAssignment?.Invoke(sprite);
                });
            }
            else
            {
                spriteAssignment?.Invoke(null);
            }
        }
    }

    public class LocalMemberInfoProvider : MemberInfoProvider
    {
        public override bool CanProvideMemberGraphics => true;

        public override void RequestPlayerCustomisationSprite(Action<Sprite> spriteAssignment)
        {
            BrisaRa.PlayerProfile playerProfile = BrisaRa.GlobalGameStateClient.Instance.PlayerProfile;

            // The profile is tested with Unity's object truthiness, so a missing profile passes
            // null customisation and the default option is used.
            RequestPlayerCustomisationSprite(playerProfile ? playerProfile.CustomisationSelections : null, spriteAssignment);
        }
    }

    public class RemoteMemberInfoProvider : MemberInfoProvider
    {
        public override bool CanProvideMemberGraphics => _member is not null;

        public override void RequestPlayerCustomisationSprite(Action<Sprite> spriteAssignment)
        {
            var customisation = _member is not null ? _member.Customisation : null;
            RequestPlayerCustomisationSprite(customisation, spriteAssignment);
        }
    }
}
