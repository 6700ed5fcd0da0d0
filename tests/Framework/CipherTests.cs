/*
 * The encodings data files need: StringCipher and the encrypted data files of DataUtils, the
 * tamper check of CryptedData in a loaded save (GameApp marks the user that the save holds), and
 * Tag's "Key:Value" text.
 */
using System;
using System.IO;
using System.Reflection;
using ElmeNex.Core.Utils;
using Xunit;

namespace Tests.Framework
{
    public class CipherTests
    {
        [Fact]
        public void StringCipherAndDataUtilsStoreRetrieveAndDetectPlainText()
        {
            // AppWorld.Begin runs before StringCipher or DataUtils is used. In the other tests,
            // Begin returns the folder that the data files are written to.
            AppWorld.Begin();
            // The encryption of a fixed input is compared with a fixed Base64 text, so it must
            // give the same output on every run. The next line checks that decrypting that same
            // text gives "hi" back.
            Assert.Equal("a2wIuVMKLswFVkOLOyX4cw==", StringCipher.Encrypt("hi"));
            Assert.Equal("hi", StringCipher.Decrypt("a2wIuVMKLswFVkOLOyX4cw=="));
            // IsEncrypted tells ciphertext from plain text: "abc" is not taken for encrypted text.
            Assert.False(StringCipher.IsEncrypted("abc"));
            // An empty input gives an empty output rather than some ciphertext.
            Assert.Equal(string.Empty, StringCipher.Encrypt(string.Empty));

            // The "N" format gives 32 hex digits with no dashes, so each run writes to a file name
            // of its own.
            string name = "cipher-" + Guid.NewGuid().ToString("N");
            DataUtils.Store("{\"a\":1}", name);
            Assert.Equal("{\"a\":1}", DataUtils.Retrieve(name));

            // The data folder is read by reflection from the private static field currentFilePath.
            // The name and ".json" are appended to it directly, so the folder value must already
            // end with a path separator for this to point at the stored file.
            string file = (string)typeof(DataUtils).GetField("currentFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + name + ".json";
            // On disk, Store keeps ciphertext, not the JSON it was given.
            Assert.True(StringCipher.IsEncrypted(File.ReadAllText(file)));
            // After the file is overwritten with plain text, both Retrieve and Decrypt hand that
            // text back unchanged instead of failing.
            File.WriteAllText(file, "plain text");
            Assert.Equal("plain text", DataUtils.Retrieve(name));
            Assert.Equal("plain text", StringCipher.Decrypt(File.ReadAllText(file)));

            // A name with no file behind it gives null rather than an exception.
            Assert.Null(DataUtils.Retrieve(name + "-missing"));
        }

        [Fact]
        public void ASaveWithAnAlteredValueFlagsItsUserAndLosesTheCloudButton()
        {
            // The money is read before saving so that its bytes can be searched for in the written
            // file.
            Tests.Start.StartWorld.StartAtMain();
            int money = Blackboard.Instance.slot.Money;
            Tests.Start.StartWorld.Save();
            // The cloud button is present while the loaded user is not flagged.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<CloudButton>());

            // The money's plain copy (the first crypted int) no longer matches its scrambled bytes.
            string file = Tests.Start.StartWorld.DataFile("HeadSoccer.dat");
            byte[] save = File.ReadAllBytes(file);
            // The search starts at the serialized type name of the first CryptedData<int> record,
            // so an equal int earlier in the file is not matched.
            int record = IndexOf(save, System.Text.Encoding.ASCII.GetBytes("CryptedData`1[[System.Int32"), 0);
            // BitConverter uses the host's byte order, and the file is searched in that order. The
            // first match after the record header is taken as the plain copy.
            int value = IndexOf(save, BitConverter.GetBytes(money), record);
            // 99999 is written over those four bytes only; the scrambled bytes keep the old value.
            Array.Copy(BitConverter.GetBytes(99999), 0, save, value, 4);
            File.WriteAllBytes(file, save);
            // This user is made after the file changed but is never loaded from it. It shows that
            // the flag belongs to the loaded user and not to every HeadSoccerUser.
            HeadSoccerUser other = new HeadSoccerUser();

            // After the restart the money still equals the saved value and not 99999. So the value
            // comes from the scrambled copy, and the mismatch raises the Hacker flag.
            Tests.Start.StartWorld.Restart();
            Assert.Equal(money, Blackboard.Instance.slot.Money);
            Assert.True(Blackboard.Instance.user.Hacker.StoredValue);
            Assert.False(other.Hacker.StoredValue);
            // A second restart still shows the flag, so the flag was saved with the user. The
            // cloud button is gone from then on.
            Tests.Start.StartWorld.Restart();
            Assert.True(Blackboard.Instance.user.Hacker.StoredValue);
            Assert.Null(UnityEngine.Object.FindObjectOfType<CloudButton>());
        }

        /// <summary>
        /// Scans forward from from and returns the first offset where part occurs. For example,
        /// data {1,2,3,2,3}, part {2,3} and from 2 give 3. The bound data.Length - part.Length
        /// keeps each span inside the array; a missing or too-long part throws, so the test fails
        /// at the search and never writes at a wrong offset.
        /// </summary>
        private static int IndexOf(byte[] data, byte[] part, int from)
        {
            for (int i = from; i <= data.Length - part.Length; i++)
            {
                if (data.AsSpan(i, part.Length).SequenceEqual(part))
                {
                    return i;
                }
            }
            throw new InvalidDataException("not in the save");
        }

        [Fact]
        public void TagParsesKeyValueAndLogsAMalformedOne()
        {
            // The text is split at its colon into Key and Value.
            Tag tag = new Tag("Type:Male");
            Assert.Equal("Type", tag.Key);
            Assert.Equal("Male", tag.Value);
            // Equals treats keys and values that differ only in case as equal, while ToString
            // keeps the casing it was given.
            Assert.Equal(new Tag("type", "MALE"), tag);
            Assert.Equal("Type:Male", tag.ToString());

            // Console.Out is swapped for a StringWriter to catch the log line. The finally block
            // puts the old writer back even when the assert inside fails, so later output reaches
            // the console again.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                // A second colon makes the text malformed: no exception is raised and Key stays
                // null.
                Tag malformed = new Tag("a:b:c");
                Assert.Null(malformed.Key);
            }
            finally
            {
                Console.SetOut(console);
            }
            // The log is checked only after the console is restored.
            Assert.Contains("Unable to deserialize the Tag: a:b:c", log.ToString());
        }
    }
}
