using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class SetupTests : IDisposable
{
    static readonly string[] Copied = { "CCSAPI.dll", "COMuxCSAPI.dll", "csapi.cfg" };
    readonly string token = Guid.NewGuid().ToString();

    bool Landed(string file) => File.Exists("/" + file) && File.ReadAllText("/" + file) == token;

    public void Dispose()
    {
        foreach (var file in Copied) if (Landed(file)) File.Delete("/" + file);
    }

    string Run(string libs, params string[] files)
    {
        var dir = Path.Combine(Path.GetTempPath(), token);
        Directory.CreateDirectory(Path.Combine(dir, "Lib"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "SetupSabre.exe"), Path.Combine(dir, "SetupSabre.exe"));
        File.WriteAllText(Path.Combine(dir, "Lib", "Libs.txt"), libs);
        foreach (var file in files) File.WriteAllText(Path.Combine(dir, "Lib", file), token);
        var psi = new ProcessStartInfo("mono", "SetupSabre.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        psi.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs")) + ":" + psi.EnvironmentVariables["PATH"];
        using (var process = Process.Start(psi))
        {
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Directory.Delete(dir, true);
            return output;
        }
    }

    [Fact]
    public void CopiesListedFilesThenRegisters()
    {
        var output = Run("Lib1=CCSAPI.dll\n\nLib2=COMuxCSAPI.dll\n", Copied);
        Assert.All(Copied, file => Assert.True(Landed(file), file));
        Assert.Contains("regsvr32: COMuxCSAPI.dll registered from /COMuxCSAPI.dll", output);
    }

    [Theory]
    [InlineData("Lib1=CCSAPI.dll", "CCSAPI.dll", "Can not locate file Libs.txt")]
    [InlineData("bad", "csapi.cfg", "File is invalid format.")]
    [InlineData("Lib1=CCSAPI.dll", "csapi.cfg", "Can not locate lib file :CCSAPI.dll")]
    public void ErrorSkipsRegistration(string libs, string file, string message)
    {
        var output = Run(libs, file);
        Assert.Contains(message, output);
        Assert.DoesNotContain("registered", output);
        Assert.DoesNotContain(Copied, Landed);
    }
}
