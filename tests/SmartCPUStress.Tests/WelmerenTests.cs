using System.IO;
using Microsoft.Win32;
using Welmeren;
using Xunit;

namespace SmartCPUStress.Tests
{
    public class WelmerenTests
    {
        [Fact]
        public void BitsAndBytesConvertBothWays()
        {
            Assert.Equal(5, Tools.ConvertBitsToByte("00000101"));
            Assert.Equal("10100000", Tools.ConvertByteToBits(160));
            Assert.Equal(0, Tools.ConvertBitsToByte("101"));

            byte[] l_Bytes = Tools.ConvertToByteArray(0x01020304);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, l_Bytes);
            Assert.Equal(0x01020304, Tools.ConvertToUInt32(l_Bytes));
            Assert.Equal(513, Tools.ConvertToUInt32(new byte[] { 1, 2 }));
            Assert.Equal(-2, Tools.ConvertToUInt32(new byte[] { 254, 255, 255, 255 }));

            Assert.Equal("RIFF", Tools.ConvertToString(Tools.ConvertToByteArray("RIFF")));
        }

        [Fact]
        public void FileNamesAndPathsSplitAtBackslashes()
        {
            Assert.Equal("b.txt", Tools.FilenameOf(@"C:\a\b.txt"));
            Assert.Equal(@"C:\a\", Tools.PathOf(@"C:\a\b.txt"));
            Assert.Equal("", Tools.PathOf("b.txt"));

            Assert.Equal("x.tar", Tools.PrefixOf(@"C:\x.tar.gz"));
            Assert.Equal("gz", Tools.ExtensionOf(@"C:\x.tar.gz"));
            Assert.Equal("c", Tools.PrefixOf(@"a.b\c"));
            Assert.Equal("", Tools.ExtensionOf(@"a.b\c"));

            Assert.Equal(@"C:\a\", Tools.toPath(@"C:\a"));
            Assert.Equal(@"C:\a\", Tools.toPath(@"C:\a\"));

            Assert.Equal("Ca.txt", Tools.toValidFilename("C:/a*?|.txt"));
            Assert.Equal("a*.t?t", Tools.toValidFilename("a/*.t?t", true));
            Assert.Equal(@"C:\a\b", Tools.toValidPathname("C:/a/<\"b\">", false));

            Assert.True(Tools.MatchPattern("ABC.txt", "abc.TXT"));
            Assert.False(Tools.MatchPattern("abc.txt", "abd.txt"));
        }

        [Fact]
        public void TextCountsMatchesThatDoNotOverlapAndItemsShowTheirText()
        {
            Assert.Equal(2, Tools.StringCount("aaaa", "aa"));
            Assert.Equal("shown", new CTextItem(42, "shown").ToString());
        }

        [Fact]
        public void DeleteWithRecycleBinMovesTheFileIntoTrashBesideIt()
        {
            string l_Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string l_File = Path.Combine(l_Folder, "doomed.txt");
            Directory.CreateDirectory(l_Folder);
            File.WriteAllText(l_File, "x");
            try
            {
                Assert.True(Tools.DeleteWithRecycleBin(l_File));
                Assert.False(File.Exists(l_File));
                Assert.True(File.Exists(Path.Combine(l_Folder, ".Trash", "doomed.txt")));
                Assert.False(Tools.DeleteWithRecycleBin(l_File));
            }
            finally
            {
                Directory.Delete(l_Folder, true);
            }
        }

        [Fact]
        public void BrowserPathIsTheOpenCommandOfTheHtmClassWithoutArguments()
        {
            try
            {
                Registry.ClassesRoot.CreateSubKey(".htm").SetValue("", "TestBrowser.Html");
                Registry.ClassesRoot.CreateSubKey(@"TestBrowser.Html\shell\open\command").SetValue("", "\"C:\\b b.exe\" %1");
                Assert.Equal("\"C:\\b b.exe\"", Tools.GetBrowserPath());

                // An empty class name leaves the command of .htm itself.
                Registry.ClassesRoot.CreateSubKey(".htm").SetValue("", "");
                Registry.ClassesRoot.CreateSubKey(@".htm\shell\open\command").SetValue("", @"C:\b.exe -new %1");
                Assert.Equal(@"C:\b.exe", Tools.GetBrowserPath());
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(".htm", false);
                Registry.ClassesRoot.DeleteSubKeyTree("TestBrowser.Html", false);
            }
        }

        [Fact]
        public void AssemblyVersionIsMajorMinorBuildOfTheLibrary()
        {
            Assert.Equal(typeof(Tools).Assembly.GetName().Version.ToString(3), Tools.GetAssemblyVersion());
        }

        [Fact]
        public void LoadNeedsTwoSamplesIsSharedByTheCoresAndIgnoresARepeatedTime()
        {
            CLoadCalculator l_OneCore = new CLoadCalculator(1);
            l_OneCore.TimeSample(1000, 100);
            Assert.Equal(0, l_OneCore.LoadPercentage);
            l_OneCore.TimeSample(2000, 600);
            Assert.Equal(50, l_OneCore.LoadPercentage);
            l_OneCore.TimeSample(2000, 900);
            l_OneCore.TimeSample(3000, 1400);
            Assert.Equal(80, l_OneCore.LoadPercentage);

            CLoadCalculator l_TwoCores = new CLoadCalculator(2);
            l_TwoCores.TimeSample(1000, 100);
            l_TwoCores.TimeSample(2000, 600);
            Assert.Equal(25, l_TwoCores.LoadPercentage);
        }
    }
}
