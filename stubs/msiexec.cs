// Stand-in for Windows Installer (msiexec.exe), which these machines lack. It installs nothing:
// it prints the command line it was given and its working folder, appends that line to
// msiexec.log in the working folder, and exits 0.
using System;
using System.IO;

class Msiexec
{
    static void Main(string[] args)
    {
        string line = "msiexec.exe " + string.Join(" ", args) + " in " + Environment.CurrentDirectory;
        Console.WriteLine(line);
        File.AppendAllText("msiexec.log", line + Environment.NewLine);
    }
}
