/*
 * Asset holding a list of screen view models together with the load options that UIConfigLoader
 * reads. Both IsPermanent and a non-empty game-state list make the loader skip removing the config
 * when it is disabled. The state list is exposed both as the attributes themselves and as their
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa.UI.Core {
   [CreateAssetMenu(fileName = "UIConfig", menuName = "Fall Guys/UI/UI Config")]
   public class UIConfig : ScriptableObject {
      [Header("Load Options")]
      [Tooltip("Permanent UIConfigs will persist in UIManager forever once loaded, even if there is no UIConfigLoader that contains it in the scene hierarchy.\n\nExample: Most common screens like popups.")]
      [FormerlySerializedAs("_onlyLoadOnce")]
      [SerializeField] private bool _isPermanent = false;

      [Tooltip("This UIConfig will persist through scenes (UIConfigLoader does not unload on disable). Once we reach a game state in this list, the UIConfig will be unloaded.\n\nExample: Party Menus where they are deleted in Level Editor (StateLevelEditor)")]
      [SerializeField] private GameStateAttribute[] _unloadInGameStates;

      /// <summary>
      /// Screen view models this config contributes when it is added to UIManager.
      /// </summary>
      [SerializeField] private List<ScreenViewModel> _screens;

      public bool IsPermanent => _isPermanent;
      public GameStateAttribute[] UnloadInGameStates => _unloadInGameStates;
      /// <summary>
      /// Yields an empty array, not null, when no states were assigned.
      /// </summary>
      public string[] UnloadInGameStateNames => _unloadInGameStates != null ? _unloadInGameStates.Select(state => state.Name).ToArray() : Array.Empty<string>();
      public bool HasUnloadInGameStates => !_unloadInGameStates.IsNullOrEmpty();
      public List<ScreenViewModel> Screens {
         get {
            return _screens;
         }
      }
   }
}
