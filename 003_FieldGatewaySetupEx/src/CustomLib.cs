/*
 * Runs as a Windows Installer custom action. During Commit it picks a host IP address and runs
 * Install.bat from the install directory with that address. Then, unless a skip flag file exists
 * and only when the check1 parameter is "1", it installs the 64-bit ODBC driver and runs a
 * PowerShell connection test. Rollback and Uninstall both run UnInstall.bat. Every step reads the
 * target directory from the "dir" context parameter and concatenates file names onto it, so that
 * value must end in a backslash.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace FieldGatewaySetupEx
{
    /// <summary>
    /// RunInstaller(true) lets the installer tooling find this class and call its overrides.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class CustomLib : Installer
    {
        // In this function, you can write the code you want to perform in the install step.
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        // In this function, you can write the code you want to perform in the commit step.
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            string hostName = Dns.GetHostName();                    // ホスト名取得
	        IPAddress[] ipAddresses = Dns.GetHostAddresses(hostName);        // ホスト名からIPアドレスを取得

            string server_ip = "127.0.0.1";
            if(ipAddresses.Length != 0) {
                server_ip = ipAddresses.Last().ToString();
            }

            string dir = Context.Parameters["dir"];
            string sqli_check = Context.Parameters["check1"];

            string inst_param = "/C \"\"" + dir + "Install.bat\" " + server_ip.ToString() + "\"";
            // sysnative reaches the 64-bit System32 from a 32-bit installer process, bypassing
            // WOW64 redirection.
            ProcessStartInfo process = new ProcessStartInfo("C:\\Windows\\sysnative\\cmd.exe", inst_param);
            process.Verb = "RunAs";
            process.WindowStyle = ProcessWindowStyle.Hidden;
            Process p = Process.Start(process);
            // Waiting makes the batch finish before the driver steps start.
            p.WaitForExit();
            p.Dispose();

            // テスト用フラグファイルの存在チェック
            string skipFlagPath = System.IO.Path.Combine(dir, "A12B7ED2-F602-41AC-A719-FA227843F87F.skip.sqlite.magic");
            // If a file with this name is present in dir, the ODBC install and test are skipped.
            if (!System.IO.File.Exists(skipFlagPath))
            {
                // ODBC ドライバーのインストール [x64]
                if(sqli_check == "1") {
                    p = Process.Start(dir + "sqliteodbc_w64.exe");
                    p.WaitForExit();
                    p.Dispose();
                    // SQLite3 ODBC Driver の接続テスト
                    string testOdbcScript = System.IO.Path.Combine(dir, "TestSqliteOdbcConnection.ps1");
                    string powerShellPath = @"C:\Windows\sysnative\WindowsPowerShell\v1.0\powershell.exe";
                    if (!System.IO.File.Exists(powerShellPath))
                    {
                        powerShellPath = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe";
                    }
                    ProcessStartInfo testProcess = new ProcessStartInfo(
                        powerShellPath,
                        "-ExecutionPolicy Bypass -File \"" + testOdbcScript + "\" -DatabasePath \"" + System.IO.Path.Combine(dir, "test_sqlite.db") + "\" -InstDir \"" + (dir.EndsWith("\\") ? dir + "\\" : dir) + "\"");
                    testProcess.WindowStyle = ProcessWindowStyle.Hidden;
                    p = Process.Start(testProcess);
                    p.WaitForExit();
                    // Throwing here fails the commit step with the test's message.
                    if(p.ExitCode != 0) {
                        throw new System.Exception("SQLite3 ODBC Driverの接続テストに失敗しました。");
                    }
                }
            }
        }
        
        public override void Rollback(IDictionary savedState)
        {
            // SQLite3 ODBC Driver のアンインストール
            string dir = Context.Parameters["dir"];

            // UnInstall.bat gets no arguments, unlike Install.bat.
            string uninst_param = "/C \"\"" + dir + "UnInstall.bat\"\"";
            ProcessStartInfo uninstProcess = new ProcessStartInfo("C:\\Windows\\sysnative\\cmd.exe", uninst_param);
            uninstProcess.Verb = "RunAs";
            uninstProcess.WindowStyle = ProcessWindowStyle.Hidden;
            Process p = Process.Start(uninstProcess);
            p.WaitForExit();

            // The batch runs before the base rollback.
            base.Rollback(savedState);
        }

        public override void Uninstall(IDictionary savedState)
        {

            // SQLite3 ODBC Driver のアンインストール
            string dir = Context.Parameters["dir"];

            string uninst_param = "/C \"\"" + dir + "UnInstall.bat\"\"";
            ProcessStartInfo uninstProcess = new ProcessStartInfo("C:\\Windows\\sysnative\\cmd.exe", uninst_param);
            uninstProcess.Verb = "RunAs";
            uninstProcess.WindowStyle = ProcessWindowStyle.Hidden;
            Process p = Process.Start(uninstProcess);
            p.WaitForExit();

            // The batch runs before the base uninstall.
            base.Uninstall(savedState);
        }

    }
}
