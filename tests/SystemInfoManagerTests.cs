/*
 * Runs the SystemInfoManagerW program as a separate dotnet process and checks the report it leaves
 * in its working folder. It then calls the program's AES helpers directly to check that a text
 * survives encryption and decryption.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SuaKit_Developer.Tests
{
    public class SystemInfoManagerTests
    {
        [Fact]
        public void LinuxRunWritesDiskAndMemorySectionsIntoTheWorkingFolder()
        {
            var dir = Directory.CreateTempSubdirectory("sysinfo").FullName;
            var dll = Path.Combine(AppContext.BaseDirectory, "SystemInfoManagerW.dll");
            var proc = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\"") { WorkingDirectory = dir, RedirectStandardOutput = true });
            // Drains the redirected output before waiting: a child that fills the pipe would
            // block, and WaitForExit would never return.
            proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();

            var text = File.ReadAllText(Path.Combine(dir, "system_info.norveza"));
            // The report must hold a dashed header for the df -k section, the df column titles on
            // the next line, and then a line with digits.
            Assert.Matches(new Regex(@"""df -k"" informations\. -+\nFilesystem\s+1K-blocks.*\n.*\d+", RegexOptions.None), text);
            Assert.Matches(new Regex(@"MemTotal:\s+\d+ kB"), text);
            Assert.Contains("\"cat /proc/meminfo\" informations end.", text);
        }

        [Fact]
        public void AesRoundTripRestoresTheTextAndRejectsWhatIsNotACipher()
        {
            var plain = "GPU 0: stand-in\nMemTotal: 1024 kB";
            var cipher = SystemInfoManagerW.Program.encryptAES256(plain);

            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, SystemInfoManagerW.Program.decryptAES256(cipher));
            // Input that is not a cipher gives null rather than an exception.
            Assert.Null(SystemInfoManagerW.Program.decryptAES256("not a cipher"));
        }
    }
}
