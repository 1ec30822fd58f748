/*
 * Points the update check at a local file naming a higher version and checks that the user is told
 * of both versions.
 */
using System.IO;
using Xunit;

namespace DiscBurner.Tests
{
    public class MenuTests
    {
        [Fact]
        public void CheckForUpdatesTellsTheUserOfANewerVersion()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                h.Start();
                string version = h.MakeFile("version.txt", 0);
                File.WriteAllText(version, "9.9.9.9");
                // UpdateUrl is set to a local file path, so the check reads that file instead of a
                // web address.
                h.Form.GetProvider().set("UpdateUrl", version);
                h.Click("CheckForUpdateMenuItemClick");
                Assert.Equal(new[] { "Version 9.9.9.9 is available. You have version 1.0.0.0." }, h.Messages);
            });
        }
    }
}
