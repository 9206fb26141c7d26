/*
 * Gathers hardware, OS and software details and writes them as one text report to
 * system_info.norveza in the working directory. Main picks a path by platform: the Linux path runs
 * lshw, df -k and cat /proc/meminfo through bash via ExecuteBashCommand, while the Windows path
 * reads drive letters, WMI classes, nvidia-smi output through cmd.exe and the Uninstall registry
 * subkeys. Each section is wrapped in header and footer lines and appended to one string that is
 * written at the end. Most steps swallow their exceptions, so a failing source leaves only its
 * header. encryptAES256 and decryptAES256 form an AES-CBC pair over Base64 text that share the
 * static key fields.
 */
using System;
using System.IO;
using System.Management;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Diagnostics;

namespace SystemInfoManagerW
{
    class Program 
    {
        private static readonly string KEY = "YOUR_32_CHARACTER_AES_KEY_HERE!!";
        /// <summary>
        /// The first 16 characters are used as the CBC IV by both crypto methods; they give the 16
        /// bytes an AES block needs only if each character is one byte in UTF-8.
        /// </summary>
        private static readonly string KEY_128 = KEY.Substring(0, 16);
        /// <summary>
        /// Substring(0, 32) needs KEY to have at least 32 characters, or the type initializer
        /// throws before Main runs; 32 single-byte characters give a 256-bit key.
        /// </summary>
        private static readonly string KEY_256 = KEY.Substring(0, 32);

        private static void Main(string[] args)
        {
            if (IsLinux) linux(); else windows();
        }

        public static bool IsLinux
        {
            get
            {
                int p = (int)Environment.OSVersion.Platform;
                // Compares the raw PlatformID value; 4 and 6 are PlatformID.Unix and
                // PlatformID.MacOSX, and any of the three matches sends Main down the bash-based
                // path.
                return (p == 4) || (p == 6) || (p == 128);
            }
        }

        private static void linux()
        {
            string result = "";

            Console.WriteLine("Collecting Linux system informations...");
            result += "\n----------- \"lsfw\" informations. -----------\n";
            result += ExecuteBashCommand("lshw");
            result += "\n----------- \"lsfw\" informations end. -----------\n";
            result += "\n----------- \"df -k\" informations. -----------\n";
            result += ExecuteBashCommand("df -k");
            result += "\n----------- \"df -k\" informations end. -----------\n";
            result += "\n----------- \"cat /proc/meminfo\" informations. -----------\n";
            result += ExecuteBashCommand("cat /proc/meminfo");
            result += "\n----------- \"cat /proc/meminfo\" informations end. -----------\n";

            // Overwrites any existing report, resolved against the current working directory.
            File.WriteAllText("./system_info.norveza", result);
        }

        private static string ExecuteBashCommand(string command)
        {
            // Doubles each quote before the command is wrapped in quotes, so echo "hi" is passed
            // as -c "echo ""hi""".
            command = command.Replace("\"", "\"\"");

            var proc = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = "-c \"" + command + "\"",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                }
            };

            proc.Start();
            // Only standard output is returned, so anything a command writes to stderr does not
            // appear in the report.
            string output = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();

            return output;
        }

        private static void windows()
        {
            string result = "";

            Console.WriteLine("Collecting Windows system informations...");
            result += "\n----------- Disk informations. -----------\n";
            // Tries all 26 letters; DriveInfo accepts any letter, and letters with no drive are
            // filtered by IsReady.
            for (char drive = 'A'; drive <= 'Z'; drive++)
            {
                try
                {
                    // An IOException is swallowed per letter, but lines already appended for that
                    // drive stay in the report, so a drive that fails midway shows a partial
                    // block.
                    DriveInfo di = new DriveInfo(string.Format("{0}:", drive));
                    // Not-ready drives, such as an empty optical drive, are skipped without any
                    // output line.
                    if (di.IsReady)
                    {
                        result += string.Format("Disk informantion: {0} drive\n", drive);
                        result += "\tDrive Name: " + di.Name +"\n";
                        result += "\tDrive IsReady: " + di.IsReady + "\n";
                        result += "\tDrive VolumeLabel: " + di.VolumeLabel + "\n";
                        result += "\tDrive DriveType: " + di.DriveType + "\n";
                        result += "\tDrive DriveFormat: " + di.DriveFormat + "\n";
                        result += "\tDrive RootDirectory: " + di.RootDirectory + "\n";
                        result += "\tDrive TotalFreeSpace(bytes): " + di.TotalFreeSpace + "\n";
                        result += "\tDrive AvailableFreeSpace(bytes): " + di.AvailableFreeSpace + "\n";
                        result += "\tDrive TotalSize(bytes): " + di.TotalSize + "\n";
                    }
                }
                catch (IOException e) { }
            }
            result += "\n----------- Disk informations done. -----------\n";

            List<string> queries = new List<string>
            {
                "Win32_BaseBoard",
                "Win32_ComputerSystem",
                "Win32_ComputerSystemProcessor",
                "Win32_DisplayConfiguration",
                "Win32_DisplayControllerConfiguration",
                "Win32_Fan",
                "Win32_OperatingSystem",
                "Win32_PhysicalMemoryArray",
                "Win32_Process",
                "Win32_Processor",
                "Win32_VideoConfiguration",
                "Win32_VideoController",
                "Win32_VideoSettings",
                "Win32_VoltageProbe",
                ""
            };
            result += "\n----------- Gatherable REGISTRY informations. -----------\n";
            for(int i = 0; i < queries.Count(); i++)
            {
                try
                {
                    // The class name is appended before the query runs, so a class that fails or
                    // has no instances still appears as a bare name.
                    result += queries[i] + "\n";
                    // Only the first instance is read, so a multi-instance class such as
                    // Win32_Process reports one object; when there are none, First throws and the
                    // catch below skips the class.
                    var query = new ManagementObjectSearcher("select * from " + queries[i]).Get().Cast<ManagementObject>().First();
                    foreach (var q in query.Properties)
                    {
                        // Each property of that first instance becomes one tab-indented Name:
                        // Value line, with a null value rendered as empty text.
                        result += string.Format("\t{0}: {1}\n", q.Name, q.Value);
                    }
                }
                catch (Exception e) { }
            }
            result += "\n----------- Gatherable REGISTRY informations done. -----------\n";

            result += "\n----------- NVIDIA SMI informations. -----------\n";
            // Each path is quoted because it contains spaces; the first command adds -L and the
            // second runs the tool with no arguments.
            string[] gpu_cmds = { "\"C:/Program Files/NVIDIA Corporation/NVSMI/nvidia-smi.exe\" -L", "\"C:/Program Files/NVIDIA Corporation/NVSMI/nvidia-smi.exe\"" };
            foreach (var gpu_cmd in gpu_cmds)
            {
                try
                {
                    System.Diagnostics.Process cmd = new System.Diagnostics.Process();
                    cmd.StartInfo.FileName = "cmd.exe";
                    cmd.StartInfo.RedirectStandardInput = true;
                    cmd.StartInfo.RedirectStandardOutput = true;
                    cmd.StartInfo.CreateNoWindow = true;
                    cmd.StartInfo.UseShellExecute = false;
                    cmd.Start();
                    // The command line goes into cmd.exe's stdin; closing stdin afterwards ends
                    // cmd's input, so ReadToEnd can finish once it exits.
                    cmd.StandardInput.WriteLine(gpu_cmd);
                    cmd.StandardInput.Flush();
                    cmd.StandardInput.Close();
                    string cmd_result = cmd.StandardOutput.ReadToEnd();
                    cmd.WaitForExit();
                    result += cmd_result;
                }
                catch (Exception e) { }
            }
            
            result += "\n----------- NVIDIA SMI informations done. -----------\n";

            result += "\n----------- Installed programs informations. -----------\n";
            string uninstall_key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(uninstall_key))
            {
                // Each subkey is one uninstall entry, whatever it is named.
                foreach (string skName in rk.GetSubKeyNames())
                {
                    using (RegistryKey sk = rk.OpenSubKey(skName))
                    {
                        // GetValue returns null for a value the entry lacks, and string.Format
                        // renders null as empty text, so missing fields show as blank.
                        result += string.Format("DisplayName: {0}, DisplayVersion: {1}, Version: {2}, UninstallerCommonDir: {3}\n",
                            sk.GetValue("DisplayName"), sk.GetValue("DisplayVersion"), sk.GetValue("Version"), sk.GetValue("UninstallerCommonDir"));
                    }
                }
            }
            result += "\n----------- Installed programs informations done. -----------\n";

            // encryptAES256 yields Base64 ciphertext, or null if encryption throws.
            string encrypted_result = encryptAES256(result);
            File.WriteAllText("./system_info.norveza", result);

            Console.WriteLine("Done. Press Enter key to exit.");
            // Blocks until a line is read from stdin before returning from Main.
            Console.ReadLine();
        }

        public static string encryptAES256(string plain)
        {
            try
            {
                byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(plain);

                // 256비트 권장, KeySize = 128, 192 또는 256 비트 (16, 24 또는 32 바이트)
                var aes256 = new RijndaelManaged();
                // The default 128-bit block size makes this AES; the KeySize setting is overridden
                // by the explicit key bytes passed to CreateEncryptor.
                aes256.Mode = CipherMode.CBC;
                // PKCS7 always adds 1 to 16 bytes, so a 20-byte plaintext becomes 32 cipher bytes
                // and 44 Base64 characters.
                aes256.Padding = PaddingMode.PKCS7;
                aes256.KeySize = 256;
                MemoryStream ms = new MemoryStream();
                ICryptoTransform encrypt = aes256.CreateEncryptor(System.Text.Encoding.UTF8.GetBytes(KEY_256), System.Text.Encoding.UTF8.GetBytes(KEY_128));
                // CryptoStream을 사용해서 MemoryStream을 연결, 스트림에 MemoryStream을 사용하여 암호화된 데이터를 씀
                CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
                // 암호화된 텍스트를 메모리에 씀
                cs.Write(plainBytes, 0, plainBytes.Length);
                // Must run before ms.ToArray, since the last padded block is written to the stream
                // only here.
                cs.FlushFinalBlock();
                // 암호화된 텍스트가 들어있는 배열 변수를 저장함
                byte[] encrypted = ms.ToArray();
                // Base64값 문자열로 반환
                string cipher = Convert.ToBase64String(encrypted);

                cs.Close();
                ms.Close();

                return cipher;
            }
            catch (Exception ex)
            {
                // Any failure, such as a key or IV of the wrong byte length, returns null instead
                // of throwing.
                return null;
            }
        }

        public static string decryptAES256(string encrypt)
        {
            try
            {
                byte[] encryptedBytes = Convert.FromBase64String(encrypt);

                // 256비트 권장, KeySize = 128, 192 또는 256 비트 (16, 24 또는 32 바이트)
                var aes256 = new RijndaelManaged();
                aes256.Mode = CipherMode.CBC;
                aes256.Padding = PaddingMode.PKCS7;
                // Decryption must use the same mode, padding, key and IV as encryptAES256 for the
                // text to round-trip.
                aes256.KeySize = 256;
                MemoryStream ms = new MemoryStream(encryptedBytes);
                ICryptoTransform decrypt = aes256.CreateDecryptor(System.Text.Encoding.UTF8.GetBytes(KEY_256), System.Text.Encoding.UTF8.GetBytes(KEY_128));
                // CryptoStream을 사용해서 MemoryStream을 연결, 스트림에 MemoryStream을 사용하여 암호화된 데이터를 읽음
                CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Read);
                // 암호화된 바이트를 길이로 읽음
                byte[] decrypted = new byte[encryptedBytes.Length];
                // The buffer has the ciphertext's length, which always exceeds the unpadded
                // plaintext. With throwOnEndOfStream false, the read stops at end of stream, so
                // count is the true plaintext length, for example 20 from 32 cipher bytes.
                int count = cs.ReadAtLeast(decrypted, decrypted.Length, false);
                // 텍스트로 디코딩
                string plain = System.Text.Encoding.UTF8.GetString(decrypted, 0, count);

                cs.Close();
                ms.Close();

                return plain;
            }
            catch (Exception ex)
            {
                // Invalid Base64, bad padding or a wrong key all end here as null.
                return null;
            }
        }
    }
}
