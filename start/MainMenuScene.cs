// The main menu scene's objects, as the engine would load them when the main menu state loads the scene: the scene's
// UI config loader (the screens the menu shows: the menu builder, top bar, boot splash, title, terms, scrim and
// loading screens) and the main menu manager with its serialized fields. The art is not shipped, so each object a
// scene or prefab holds is a blank object carrying the component its field names, and a screen prefab is a blank
// object with its view model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using UnityEngine;

namespace Start
{
    public static class MainMenuScene
    {
        /// <summary>How deep a blank prefab's own serialized objects are given blank objects in turn.</summary>
        private const int Depth = 4;

        public static void Create()
        {
            // The builder's lobby/show selector part holds a focus slot for each of its three screens.
            var builder = (MainMenuBuilder)Screen<MainMenuBuilder>();
            BootScene.Set(Get(Get(builder, "_mainMenuUIParent"), "_focusHandler"), "_focusableViewModels", new FG.Common.UI.FocusableViewModel[3]);
            // The boot splash shows its logo slide (blank art).
            ScreenViewModel bootSplash = Screen<BootSplashScreenViewModel>();
            var slide = new GameObject("Slide", typeof(RectTransform));
            slide.transform.SetParent(bootSplash.transform, false);
            slide.SetActive(false);
            BootScene.Set(bootSplash, "_slides", new[] { slide });
            // The terms screen's accept button, selected when it starts, accepts the terms when submitted.
            ScreenViewModel terms = Screen<TermsOfServicePopupViewModel>();
            var accept = new GameObject("AcceptButton", typeof(RectTransform));
            accept.transform.SetParent(terms.transform, false);
            accept.AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(terms, nameof(TermsOfServicePopupViewModel.AcceptTOS));
            var select = accept.AddComponent<UI.AutoSelect>();
            FieldInfo triggers = typeof(UI.AutoSelect).GetField("_triggerInfos", BindingFlags.Instance | BindingFlags.NonPublic);
            triggers.SetValue(select, Array.CreateInstance(triggers.FieldType.GetElementType(), 1)); // one trigger: at Start
            var config = ScriptableObject.CreateInstance<UIConfig>();
            BootScene.Set(config, "_screens", new List<ScreenViewModel>
            {
                builder, Screen<TopBarViewModel>(), bootSplash, Screen<TitleScreenViewModel>(),
                terms, Screen<ScrimViewModel>(), Screen<LoadingScreenViewModel>(),
            });
            var loader = new GameObject("UIConfigLoader");
            loader.SetActive(false);
            BootScene.Set(loader.AddComponent<UIConfigLoader>(), "_sharedConfig", config);
            loader.SetActive(true);

            var manager = new GameObject("MainMenuManager");
            manager.SetActive(false);
            var mainMenu = manager.AddComponent<MainMenuManager>();
            BootScene.Set(mainMenu, "_playerProfile", GlobalGameStateClient.Instance.PlayerProfile);
            Fill(mainMenu, manager.transform, Depth);
            manager.SetActive(true);
        }

        /// <summary>A screen prefab: a blank object carrying the view model, with blank objects for what it holds.</summary>
        private static ScreenViewModel Screen<T>() where T : ScreenViewModel
        {
            GameObject prefab = BootScene.Prefab(typeof(T).Name, typeof(RectTransform));
            var screen = (ScreenViewModel)prefab.AddComponent(typeof(T));
            Fill(screen, prefab.transform, Depth);
            return screen;
        }

        /// <summary>Gives each serialized field the engine would fill and that is still empty a blank value: a blank
        /// child object (with the component the field names), an empty asset, an empty list or a new data object.
        /// The objects an asset holds are prefabs of their own.</summary>
        private static void Fill(object target, Transform parent, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null) continue;
                    object value = Blank(f.FieldType, f.Name, parent, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        private static object Blank(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (depth < 0) return null;
                var asset = ScriptableObject.CreateInstance(type);
                Fill(asset, null, depth - 1);
                return asset;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth < 0) return null;
                GameObject go = parent == null ? BootScene.Prefab(name, typeof(RectTransform)) : new GameObject(name, typeof(RectTransform));
                if (parent != null) go.transform.SetParent(parent, false);
                if (type == typeof(GameObject)) return go;
                Component component = go.GetComponent(type) ?? go.AddComponent(type);
                if (type.Assembly == typeof(MainMenuManager).Assembly) Fill(component, go.transform, depth - 1);
                return component;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type)) return null;
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null && depth >= 0)
            {
                object data = Activator.CreateInstance(type);
                Fill(data, parent, depth - 1);
                return data;
            }
            return null;
        }

        private static object Get(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
