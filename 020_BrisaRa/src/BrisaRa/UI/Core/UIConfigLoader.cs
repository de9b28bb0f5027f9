/*
 * Adds its shared config and its PC override config to UIManager while it is enabled and removes
 * them when disabled. With _unloadOnEnable ticked, it does the reverse. The shared config is
 * registered with the override flag false and the PC config with it true. The execution order of
 * -1000 runs its Awake and OnEnable ahead of scripts with the default order.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace BrisaRa.UI.Core {
   [DefaultExecutionOrder(-1000)]
   public class UIConfigLoader : MonoBehaviour {
      [Header("Load Options")]
      [Tooltip("Tick this to unload the specified configs when this is enabled and reload them back in when disabled")]
      [SerializeField] protected bool _unloadOnEnable = false;

      [Space]
      [SerializeField] protected UIConfig _sharedConfig = null;

      [Header("Platform Specific Overrides")]
      [SerializeField] protected UIConfig _pcConfig = null;

      /// <summary>
      /// When set, the loader survives scene loads, so a scene change does not disable it and
      /// remove its configs.
      /// </summary>
      [SerializeField]
      private bool _dontDestroyOnLoad;

      public UIConfig GetSharedConfig => _sharedConfig;

      public UIConfig GetPlatformSpecificConfig()
      {
         return _pcConfig;
      }

      protected void Awake()
      {
         if (_dontDestroyOnLoad) {
            DontDestroyOnLoad(gameObject);
         }
      }

      protected void OnEnable()
      {
         if (!_unloadOnEnable) {
            AddUIConfig();
         }
         else {
            RemoveUIConfig();
         }
      }

      protected void OnDisable()
      {
         if (!_unloadOnEnable) {
            RemoveUIConfig();
         }
         else {
            AddUIConfig();
         }
      }

      protected virtual void AddUIConfig()
      {
         // Does nothing when no manager exists, so configs enabled before the manager exists are
         // not queued.
         if (UIManager.Instance != null) {
            AddUIConfig(_sharedConfig, false);
            AddUIConfig(GetPlatformSpecificConfig(), true);
         }
      }

      protected virtual void RemoveUIConfig()
      {
         if (!UIManager.HasInstance) {
            return;
         }

         RemoveUIConfig(_sharedConfig);
         RemoveUIConfig(GetPlatformSpecificConfig());
      }


      #region Utilities

      protected virtual void AddUIConfig(UIConfig config, bool isPlatformSpecificOverride)
      {
         // A null config is skipped, so leaving _pcConfig unset registers only the shared config.
         if (config == null) {
            return;
         }

         UIManager.Instance.AddUIConfig(config, isPlatformSpecificOverride);
      }

      protected virtual void RemoveUIConfig(UIConfig config)
      {
         // Permanent configs, and configs with game states to unload in, are never removed by this
         // loader; their removal happens elsewhere.
         if (config == null || config.IsPermanent || config.HasUnloadInGameStates) {
            return;
         }

         UIManager.Instance.RemoveUIConfig(config);
      }

      #endregion
   }
}
