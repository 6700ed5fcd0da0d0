/*
 * One player's save: an id, the save slots of the game and the addons' data. The slot in use is
 * created on first request as the type the game asks for.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.SaveGame.Data
{
    [DataClass("USER", 0, 0)]
    public abstract class UserData : PlugableUserData
    {
        [Data("UserId")]
        public ShortGuid UserId;

        [Data("CurrentSlot", 0, 0)]
        public int CurrentSlot;

        [Child("Slots")]
        protected List<DataContainer> Slots;

        public T GetCurrentSlot<T>() where T : DataContainer, new()
        {
            while (Slots.Count <= CurrentSlot)
            {
                Slots.Add(null);
            }

            T slot = Slots[CurrentSlot] as T;
            if (slot == null)
            {
                slot = new T();
                Slots[CurrentSlot] = slot;
            }
            return slot;
        }

        /// <summary>
        /// Called on the current user when a crypted value is found altered.
        /// </summary>
        public virtual void MarkHacker()
        {
        }
    }
}
