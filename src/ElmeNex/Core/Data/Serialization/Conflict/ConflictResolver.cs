/*
 * Picks the side a two-sided reader (IConflict) loads from. Initialize hands the resolver both
 * sides' conflict data; the subclass chooses, at once or later (e.g. after asking the player), and
 * the load waits until IsResolved. LoadInfo reads a side's user so that it can be compared.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.App;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.SaveGame.Data;

namespace ElmeNex.Core.Data.Serialization.Conflict
{
    public abstract class ConflictResolver
    {
        public class ConflictInfo
        {
            public UserData User;
            public DataSerializerImpl<DataContextReader> Serializer;
        }

        private IConflict m_conflict;
        private string m_context;
        private string m_rootName;
        private Dictionary<string, object> m_parameters;

        public bool IsResolved { get; private set; }

        /// <summary>
        /// Both sides held a save written by different installs: once the chosen one is loaded,
        /// the app saves it to both sides, under this install.
        /// </summary>
        public bool BetweenInstalls { get; protected set; }

        public void Initialize(IConflict conflict, string context, string rootName, Dictionary<string, object> parameters)
        {
            m_conflict = conflict;
            m_context = context;
            m_rootName = rootName;
            m_parameters = parameters;

            Resolve(conflict.ConflictDataA, conflict.ConflictDataB);
        }

        public void ChooseA()
        {
            m_conflict.ChooseA();
            IsResolved = true;
        }

        public void ChooseB()
        {
            m_conflict.ChooseB();
            IsResolved = true;
        }

        /// <summary>
        /// Called once the chosen side is loaded and is the current user.
        /// </summary>
        public virtual void AllowMerge(UserManager userManager)
        {
        }

        protected abstract void Resolve(ConflictData dataA, ConflictData dataB);

        /// <summary>
        /// The side's user, or a null User when the side has no readable save.
        /// </summary>
        protected ConflictInfo LoadInfo(ConflictData data)
        {
            ConflictInfo info = new ConflictInfo();
            try
            {
                DataSerializerReader reader = DataSerializerFactory.CreateReader(data.SerializerName, m_parameters, data.Capa);
                info.Serializer = reader.Implementation;

                DataContainer user = GameApp.Instance.UserMgr.CreateUser();
                if (DataContainerFactory.Deserialize(reader, m_context, m_rootName, ref user))
                {
                    info.User = user as UserData;
                }
                GameApp.Instance.StartCoroutine(reader.Close());
            }
            catch (Exception e)
            {
                Logger.LogWarning("[ConflictResolver] - LoadInfo: No save in {0}: {1}", data.SerializerName, e.Message);
            }
            return info;
        }
    }
}
