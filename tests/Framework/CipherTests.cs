/*
 * The encodings data files need: StringCipher and the encrypted data files of DataUtils, the
 * tamper check of CryptedData (reported as a hacker by GameApp, which marks the current user), and
 * Tag's "Key:Value" text.
 */
using System;
using System.IO;
using System.Reflection;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using Xunit;

namespace Tests.Framework
{
    public class CipherTests
    {
        [Fact]
        public void StringCipherAndDataUtilsStoreRetrieveAndDetectPlainText()
        {
            AppWorld.Begin();
            Assert.Equal("a2wIuVMKLswFVkOLOyX4cw==", StringCipher.Encrypt("hi"));
            Assert.Equal("hi", StringCipher.Decrypt("a2wIuVMKLswFVkOLOyX4cw=="));
            Assert.False(StringCipher.IsEncrypted("abc"));
            Assert.Equal(string.Empty, StringCipher.Encrypt(string.Empty));

            string name = "cipher-" + Guid.NewGuid().ToString("N");
            DataUtils.Store("{\"a\":1}", name);
            Assert.Equal("{\"a\":1}", DataUtils.Retrieve(name));

            string file = (string)typeof(DataUtils).GetField("currentFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + name + ".json";
            Assert.True(StringCipher.IsEncrypted(File.ReadAllText(file)));
            File.WriteAllText(file, "plain text");
            Assert.Equal("plain text", DataUtils.Retrieve(name));
            Assert.Equal("plain text", StringCipher.Decrypt(File.ReadAllText(file)));

            Assert.Null(DataUtils.Retrieve(name + "-missing"));
        }

        [Fact]
        public void CryptedDataReportsAnAlteredValueAsAHacker()
        {
            Tests.Start.StartWorld.StartAtMain();
            int hacked = 0;
            GameApp.Instance.OnHackerEvent.AddListener(() => hacked++);
            HeadSoccerUser other = new HeadSoccerUser();

            CryptedData<int> money = new CryptedData<int>(500);
            Assert.Equal(500, money.StoredValue);
            Assert.Equal(0, hacked);

            typeof(CryptedData<int>).GetField("m_storedValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(money, 99999);
            Assert.Equal(500, money.StoredValue);
            Assert.Equal(1, hacked);
            Assert.True(Blackboard.Instance.user.Hacker.StoredValue);
            Assert.False(other.Hacker.StoredValue);
        }

        [Fact]
        public void TagParsesKeyValueAndLogsAMalformedOne()
        {
            Tag tag = new Tag("Type:Male");
            Assert.Equal("Type", tag.Key);
            Assert.Equal("Male", tag.Value);
            Assert.Equal(new Tag("type", "MALE"), tag);
            Assert.Equal("Type:Male", tag.ToString());

            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Tag malformed = new Tag("a:b:c");
                Assert.Null(malformed.Key);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Unable to deserialize the Tag: a:b:c", log.ToString());
        }
    }
}
