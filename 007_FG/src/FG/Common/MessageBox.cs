/*
 * Abstract base for a Unity message box that holds a localised title and message, OK and cancel
 * callbacks and an optional OK timeout. SetData translates the texts through the serialized
 * localisation asset and stamps the current time. While the object is active, Update compares that
 * stamp against the timeout each frame. When the timeout passes, Update clears the timeout and
 * calls HandleOkTimeout, which derived boxes may override.
 */
using System;
using DG.Tweening;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FG.Common
{
    public abstract class MessageBox : MonoBehaviour
    {
        // PROTECTED

        protected String Title { get; private set; }
        protected String Message { get; private set; }

        protected String OKText { get; private set; } = "ok";
        protected String CancelText { get; private set; } = "cancel";

        protected Action OkAction { get; private set; } = null;
        protected Action CancelAction { get; private set; } = null;
        protected float? OkTimeout { get; private set; } = null;


        // MESSAGE

        public void SetData(String title, String msg, Action okAction, Action cancelAction, float? okTimeout = null)
        {
            // A null or empty key leaves the Title from any earlier call in place rather than
            // clearing it.
            if (string.IsNullOrEmpty(title) == false)
            {
                Title       = _localisedStrings.GetString(title);
            }

            if (string.IsNullOrEmpty(msg) == false)
            {
                Message     = _localisedStrings.GetString(msg);
            }

            OkAction        = okAction;
            CancelAction    = cancelAction;
            OkTimeout       = okTimeout;

            // Starts the timeout clock; SetData at time 10 with okTimeout 3 makes Update fire on
            // the first frame after time 13.
            _initTimestamp = Time.time;   
        }

        void Update()
        {
            if (gameObject.activeInHierarchy == false) return;
            if (OkTimeout != null)
            {
                if (Time.time > (_initTimestamp + OkTimeout))
                {
                    // The timeout is cleared before handling so it fires once, and a new timeout
                    // set by OkAction through SetData is not wiped afterwards.
                    OkTimeout = null;
                    HandleOkTimeout();
                }
            }
        }

        protected virtual void HandleOkTimeout()
        {
            if (OkAction != null)
            {
                Debug.Log("[MessageBox] Timeout expired, calling OkAction automatically");
                OkAction();
            }
        }

        [SerializeField, DefaultToFirstInstance(typeof(LocalisedStrings))]  protected LocalisedStrings      _localisedStrings;
        /// <summary>
        /// Holds float.MaxValue until SetData runs.
        /// </summary>
        private float _initTimestamp = float.MaxValue;
    }
}
