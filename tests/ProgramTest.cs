/*
 * Runs the built program as a child process three times in one temporary folder: with yes answers
 * on the spam account it must write Sport.txt and Spam.txt, on the inbox account it must list only
 * the spam subjects and leave both files alone, and with a wrong password it must list nothing, so
 * the later runs rely on the files the first one wrote.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
/// <summary>Runs the built program against the stand-in servers that stubs/serve starts.</summary>
public class ProgramTest
{
    static string Run(string dir, string user, string password, string answers)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SpamFilterSample.dll"))
        {
            WorkingDirectory = dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        start.Environment["POP3_USER"] = user;
        start.Environment["POP3_PASSWORD"] = password;
        using (var process = Process.Start(start))
        {
            process.StandardInput.Write(answers);
            // Closing input after the answers makes any further read in the program see end of
            // input rather than wait.
            process.StandardInput.Close();
            // Reading all output before WaitForExit keeps a full pipe buffer from stalling the
            // child while the test waits.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            // The subjects printed between the two separators.
            return output.Split("-----------------------------------")[1];
        }
    }
    [Fact]
    public void CollectsTheDataThenListsOnlyTheSpam()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        string sport = Path.Combine(dir, "Sport.txt"), spam = Path.Combine(dir, "Spam.txt");
        Run(dir, "spam", "spam", "y\n\ny\n");
        string sportText = File.ReadAllText(sport);
        Assert.Equal("The striker scored a late goal & the team won the match.\nThe keeper saved a penalty in the first half.\n\n"
            + "She won the final set and the title.\nThe crowd cheered every point of the match.\n\n", sportText);
        string spamText = File.ReadAllText(spam);
        foreach (string body in new[] { "Buy cheap pills now. Free delivery, click here.",
            "You won free money! Click here to claim your prize now.", "Special offer: cheap watches, click now and save money." })
        {
            // Contains rather than Equal leaves the order of the spam texts free.
            Assert.Contains(body + "\n\n", spamText);
        }

        string listed = Run(dir, "inbox", "inbox", "n\nn\n");
        // Sorting makes the check independent of the print order, and RemoveEmptyEntries drops the
        // line breaks around the subjects.
        Assert.Equal(new[] { "Claim your prize", "Last chance offer" }, listed.Split('\n', StringSplitOptions.RemoveEmptyEntries).OrderBy(s => s));
        Assert.Equal(spamText, File.ReadAllText(spam));
        Assert.Equal(sportText, File.ReadAllText(sport));

        // A refused login still exits with 0 and prints both separators, with only a line break
        // between them.
        Assert.Equal("\n", Run(dir, "spam", "wrong", "n\ny\n"));
        Assert.Equal(spamText, File.ReadAllText(spam));
    }
}
