/*
 * Checks KMUFileUtility's extension filter and its renaming of names that contain '%', including
 * the counter added when the new name is taken and a path whose '%' is only in a folder.
 */
using System.IO;
using System.Threading.Tasks;
using KeyMissionUtility.Util;
using Xunit;

namespace KeyMissionUtility.Tests
{
    public class KMUFileUtilityTests
    {
        [Fact]
        public void OnlyJpgAndMp4AreAccepted()
        {
            Assert.True(KMUFileUtility.IsValidFileExtension("a.JPG"));
            Assert.True(KMUFileUtility.IsValidFileExtension("a.mp4"));
            Assert.False(KMUFileUtility.IsValidFileExtension("a.png"));
            Assert.False(KMUFileUtility.IsValidFileExtension("a"));
        }

        [Fact]
        public void PercentInNameIsReplacedWithFreeName()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string name = Path.Combine(dir, "a%b.jpg");
            Assert.False(KMUFileUtility.IsValidFilename(name));
            // '%' becomes "{+}" when that name is free; once a file holds it, a 0 follows the
            // marker, giving a{+}0b.jpg.
            Assert.Equal(Path.Combine(dir, "a{+}b.jpg"), KMUFileUtility.ReplaceValidFileName(name));
            File.WriteAllText(Path.Combine(dir, "a{+}b.jpg"), "");
            Assert.Equal(Path.Combine(dir, "a{+}0b.jpg"), KMUFileUtility.ReplaceValidFileName(name));

            // A '%' only in the folder leaves an existing name as it is
            string plain = Path.Combine(dir, "100%", "c.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(plain));
            File.WriteAllText(plain, "");
            // The call runs on a task with a five-second wait, so a call that never returns fails
            // the test rather than hanging the run.
            Task<string> replaced = Task.Run(() => KMUFileUtility.ReplaceValidFileName(plain));
            Assert.True(replaced.Wait(5000));
            Assert.Equal(plain, replaced.Result);
            Directory.Delete(dir, true);
        }
    }
}
