/*
 * Runs a named PowerShell script from the Scripts folder under the given root and returns its
 * combined output; the run counts as a success when nothing was written to standard error.
 */
using System.Diagnostics;

namespace FieldGatewaySettings.Scripts
{
    internal class ScriptRunner
    {
        string workingDirectory;
        public ScriptRunner(string rootPath)
        {
            workingDirectory = Path.Combine(rootPath, "Scripts");
        }
        public bool Run(string script, string args, out string output)
        {
            // The script name and its arguments go into the command line as given; the script path
            // is relative to workingDirectory.
            var psi = new ProcessStartInfo()
            {
                FileName = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe",
                Arguments = $"-ExecutionPolicy RemoteSigned -File .\\{script} {args}",
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
                Verb = "RunAs"
            };
            using var process = new Process() { StartInfo = psi };

            var isStarted = process.Start();

            // 出力を読みながら終了を待つ(パイプが一杯になるとスクリプトが止まるため)
            var standardError = process.StandardError.ReadToEndAsync();
            var standardOutput = process.StandardOutput;
            var stdout = standardOutput.ReadToEnd();
            process.WaitForExit();
            // Standard output has already been read to its end and the process has exited, so this
            // waits only for the rest of the error stream.
            var stderr = standardError.Result;

            output = stdout + stderr;
            // Only stderr decides the result, so a script that writes a warning there returns
            // false even if it ran to the end.
            if (String.IsNullOrEmpty(stderr))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
