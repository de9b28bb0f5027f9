/*
 * A ScriptableObject asset that holds an ordered list of controller input slots, one per OrderItem
 * value, that can be arranged per asset. OnValidate keeps the list complete by appending any enum
 * value that is missing. OrderInfo pairs a button with a list of action numbers and can be
 * compared directly against a bare OrderItem.
 */
namespace ScriptableObjects
{
    using System.Collections.Generic;

    using UnityEngine;

    [CreateAssetMenu(fileName = "UI Prompts Order Item", menuName = "Albenia/Scriptable Objects/UI Prompts Order Item")]
    public class LevelEditorNavigationUIOrder : ScriptableObject
    {
        /// <summary>
        /// Runs in the editor when the asset loads or changes. Missing values go on the end, so the
        /// existing order is kept. For example, a list holding only START becomes START,
        /// LEFT_STICK, RIGHT_STICK and so on. Values already present twice are left as they are.
        /// </summary>
        private void OnValidate()
        {
            foreach (OrderItem orderItem in System.Enum.GetValues(typeof(OrderItem)))
            {
                if (!OrderItems.Contains(orderItem))
                    OrderItems.Add(orderItem);
            }
        }

        public enum OrderItem
        {
            LEFT_STICK = 0,
            RIGHT_STICK = 1,
            FACE_LEFT = 2,
            FACE_RIGHT = 3,
            FACE_TOP = 4,
            FACE_BOTTOM = 5,
            DIRECTION_LEFT = 6,
            DIRECTION_RIGHT = 7,
            DIRECTION_UP = 8,
            DIRECTION_BOTTOM = 9,
            START = 10,
            SELECT = 11,
            LEFT_BACK = 12,
            LEFT_TRIGGER = 13,
            RIGHT_BACK = 14,
            RIGHT_TRIGGER = 15,
            OTHER = 16
        }

        [System.Serializable]
        public struct OrderInfo
        {
            public OrderItem button;
            public List<int> actions;

            #region Equality implementation
            public bool Equals(OrderInfo other)
            {
                // The actions lists are compared with object.Equals, which for List is reference
                // equality, so two OrderInfo values with equal contents in different list
                // instances are unequal.
                return this.button == other.button && object.Equals(this.actions, other.actions);
            }

            public override bool Equals(object obj)
            {
                return (obj is OrderInfo) && Equals((OrderInfo)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // unchecked lets the multiply wrap instead of throwing; a null actions list
                    // contributes 0, so the hash is then just button times 397.
                    return ((int)this.button * 397) ^ (this.actions != null ? this.actions.GetHashCode() : 0);
                }
            }

            /// <summary>
            /// Matches on button alone and ignores actions, so a list of OrderInfo can be searched
            /// with a plain OrderItem.
            /// </summary>
            public static bool operator ==(OrderInfo lhs, OrderItem rhs) => lhs.button == rhs;
            public static bool operator !=(OrderInfo lhs, OrderItem rhs) => !(lhs == rhs);

            #endregion
        }

        /// <summary>
        /// Not shown in the inspector; OnValidate fills it, and the serialized order is what the
        /// asset keeps.
        /// </summary>
        [HideInInspector]
        public List<OrderItem> OrderItems = new List<OrderItem>();
    }
}
