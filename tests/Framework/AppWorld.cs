/*
 * What the first scene would hold for the framework tests, built in code: a fresh engine world and
 * data folder, and a GameApp with the file and Dual back ends, run until it is ready. Save and Load
 * run a request to its event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Addons;
using ElmeNex.Core.App;
using ElmeNex.Core.App.Config;
using ElmeNex.Serializers.Dual.Addons;
using ElmeNex.Serializers.FileSystem.Addons;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.Framework
{
    /// <summary>
    /// Tests call Begin first, then StartApp in the fresh world, then Save or Load with parameters
    /// such as those Sides builds.
    /// </summary>
    internal static class AppWorld
    {
        /// <summary>
        /// The folder made by the last Begin; the next Begin deletes it, so one test's saved files
        /// do not reach the next test.
        /// </summary>
        private static string s_path;

        /// <summary>
        /// A fresh world and data folder; the previous test's folder is removed.
        /// </summary>
        public static string Begin()
        {
            Host.Reset();
            if (s_path != null && Directory.Exists(s_path))
            {
                Directory.Delete(s_path, true);
            }

            // Each folder gets a unique name, and GAME_DATA_PATH is set to it before the app is
            // started.
            string path = Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
            return s_path = path;
        }

        public static GameApp StartApp(string serializerName, string conflictResolverType = null)
        {
            GameObject go = new GameObject("App");
            GameApp app = go.AddComponent<GameApp>();
            app.AppConfigType = typeof(SaveGameAppConfig).FullName;
            app.UserDataType = typeof(TestUser).FullName;
            app.ContextName = "Game";
            app.SerializerName = serializerName;
            app.ConflictResolverType = conflictResolverType;

            // Three back ends go on the same object: the binary and JSON streams, and Dual, whose
            // sides A and B are set to those two by name.
            AddBackend<BinaryStreamSerializerBackendAddon>(go);
            AddBackend<JsonStreamSerializerBackendAddon>(go);
            DualSerializerBackendAddon dual = AddBackend<DualSerializerBackendAddon>(go);
            dual.SerializerAName = "BinaryStream";
            dual.SerializerBName = "JsonStream";

            // The listener goes on before Host runs the world, and the assertion fails the test if
            // the event has not fired within the limit of 5.
            bool ready = false;
            app.OnAppReadyEvent.AddListener(() => ready = true);
            Assert.True(Host.RunUntil(() => ready, 5));
            return app;
        }

        public static bool Save(GameApp app, Dictionary<string, object> parameters)
        {
            return Run(app.OnGameSavedEvent, () => app.RequestSaveGame(parameters));
        }

        public static bool Load(GameApp app, Dictionary<string, object> parameters)
        {
            return Run(app.OnGameLoadedEvent, () => app.RequestLoadGame(parameters));
        }

        /// <summary>
        /// Turns each side of the Dual back end on or off for one save or load; with the sides set
        /// in StartApp, Sides(true, false) uses only BinaryStream.
        /// </summary>
        public static Dictionary<string, object> Sides(bool a, bool b)
        {
            return new Dictionary<string, object> { { "ActivateSerializerA", a }, { "ActivateSerializerB", b } };
        }

        private static T AddBackend<T>(GameObject go) where T : SerializerBackendAddon
        {
            T addon = go.AddComponent<T>();
            // Each back end starts with an empty chain, so it has no links to run.
            addon.ChainData = new List<string>();
            return addon;
        }

        private static bool Run(UnityEvent<bool> done, Action request)
        {
            // A nullable result tells "no answer yet" apart from an answer of false.
            bool? result = null;
            UnityAction<bool> listener = value => result = value;
            // The listener is added before the request, so an answer given during the request
            // itself is still caught, and it is removed afterwards, so later requests on the same
            // event do not write into this call's result.
            done.AddListener(listener);
            request();
            Assert.True(Host.RunUntil(() => result.HasValue, 5));
            done.RemoveListener(listener);
            // If RunUntil returns false, the assertion fails first, so Value is read only once an
            // answer has come.
            return result.Value;
        }
    }
}
