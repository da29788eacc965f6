/*
 * Checks what a BindDirectory built on a temporary folder lists: only its visible subfolders,
 * ordered by name, each with its full path ending in the separator and its bare name. The hidden
 * folder and the file must not show up among the Directories.
 */
using System.Collections.Generic;
using System.IO;
using KeyMissionUtility.View;
using Xunit;

namespace KeyMissionUtility.Tests
{
    public class BindDirectoryTests
    {
        [Fact]
        public void SubfoldersAreListedByNameWithoutHiddenOnes()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "b"));
            // Made after b, so the expected a-then-b order cannot come from creation order.
            Directory.CreateDirectory(Path.Combine(dir, "a"));
            // Hidden as Windows marks a folder, and as Mono reports a dot folder.
            string hidden = Path.Combine(dir, ".thumbs");
            Directory.CreateDirectory(hidden);
            File.SetAttributes(hidden, FileAttributes.Hidden);
            File.WriteAllText(Path.Combine(dir, "c.jpg"), "");

            BindDirectory node = new BindDirectory(dir);

            List<string> paths = new List<string>();
            List<string> names = new List<string>();
            foreach (BindDirectory child in node.Directories)
            {
                paths.Add(child.Path);
                names.Add(child.Name);
            }

            // Child paths carry a trailing separator, while Name is only the last part of the
            // path.
            Assert.Equal(new[] { Path.Combine(dir, "a") + Path.DirectorySeparatorChar, Path.Combine(dir, "b") + Path.DirectorySeparatorChar }, paths);
            Assert.Equal(new[] { "a", "b" }, names);
            Directory.Delete(dir, true);
        }
    }
}
