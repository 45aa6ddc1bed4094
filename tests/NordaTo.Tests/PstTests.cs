/*
 * Runs the PST route end to end and reads each written store with Start.StoreRecords. The tests
 * check that all input folders share one store along with their tree, that the demo limit of 50
 * messages applies per folder, that separatePst gives one store per input folder, and that
 * splitPst spreads messages over numbered stores.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace NordaTo.Tests
{
    public class PstTests
    {
        [Fact]
        public void AllFoldersGoIntoOneStoreWithTheirTreeFiftyAMessageFolderInDemo()
        {
            string work = Start.NewFolder();
            for (int i = 0; i < 51; i++) Start.Eml(work + "/mail/Inbox/m" + i + ".eml", "Message " + i);
            Start.Eml(work + "/mail/Inbox/2020/old.eml", "Old");
            Start.Eml(work + "/mail/Sent/sent.eml", "Sent");
            // This file is not a message, so Sent must still hold only sent.eml.
            File.WriteAllText(work + "/mail/Sent/broken.eml", "not a message\n");

            string output = Start.OutputFolder(Start.Run("PST", work + "/out", work + "/mail"));

            var records = Start.StoreRecords(Directory.GetFiles(output, "*.pst").Single());
            Assert.Equal(new[] { "STORE Zentedor EML Converter", "FOLDER mail", "FOLDER mail\\Inbox", "FOLDER mail\\Inbox\\2020", "FOLDER mail\\Sent" }, records.Where(r => !r.StartsWith("MESSAGE")));
            // Inbox's 51 messages give 50 records, while its subfolder 2020 is counted on its own.
            Assert.Equal(50, records.Count(r => r == "MESSAGE mail\\Inbox"));
            Assert.Equal(1, records.Count(r => r == "MESSAGE mail\\Inbox\\2020"));
            Assert.Equal(1, records.Count(r => r == "MESSAGE mail\\Sent"));
        }

        [Fact]
        public void SeparatePstGivesOneStorePerMailFolder()
        {
            string work = Start.NewFolder();
            Start.Eml(work + "/first/Inbox/a.eml", "A");
            Start.Eml(work + "/second/b.eml", "B");

            string output = Start.OutputFolder(Start.Run("PST", work + "/out", work + "/first", work + "/second", "separatePst=true"));

            Assert.Equal(new[] { "FOLDER first", "FOLDER first\\Inbox", "MESSAGE first\\Inbox" }, Start.StoreRecords(output + "/first.pst").Skip(1));
            Assert.Equal(new[] { "FOLDER second", "MESSAGE second" }, Start.StoreRecords(output + "/second.pst").Skip(1));
            // A run with no mail folder leaves the output folder empty.
            Assert.Empty(Directory.GetFileSystemEntries(Start.OutputFolder(Start.Run("PST", work + "/none", "separatePst=true"))));
        }

        [Theory]
        [InlineData("1 MB", 3)]
        [InlineData("1 GB", 1)]
        public void SplitPstStartsANumberedStoreOnceTheFileReachesTheSize(string size, int stores)
        {
            string work = Start.NewFolder();
            // Four messages, each with a 400 KiB attachment.
            for (int i = 0; i < 4; i++) Start.Eml(work + "/mail/Inbox/m" + i + ".eml", "Big " + i, null, 400 * 1024, "data.bin");

            string output = Start.OutputFolder(Start.Run("PST", work + "/out", work + "/mail", "splitPst=true", "splitSize=" + size));

            // Sorting by path length first puts the unnumbered store before "(1)", so files[1] is
            // the first numbered store.
            var files = Directory.GetFiles(output, "*.pst").OrderBy(f => f.Length).ThenBy(f => f).ToList();
            Assert.Equal(stores, files.Count);
            Assert.Equal(4, files.Sum(f => Start.StoreRecords(f).Count(r => r == "MESSAGE mail\\Inbox")));
            if (stores > 1)
            {
                Assert.EndsWith("(1).pst", files[1]);
                // A numbered store starts again with the folder records.
                Assert.Equal(new[] { "FOLDER mail", "FOLDER mail\\Inbox" }, Start.StoreRecords(files[1]).Take(2));
            }
        }
    }
}
