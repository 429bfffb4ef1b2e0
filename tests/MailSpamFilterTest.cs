/*
 * Trains the filter on two small corpora written to a temporary folder, then checks that
 * spam-like, sport-like and unseen text get the Spam, Safe and Unknown verdicts.
 */
using System;
using System.IO;
using SpamFilterSample;
using Xunit;
public class MailSpamFilterTest
{
    [Fact]
    public void SplitsScoresIntoSafeSpamAndUnknown()
    {
        string dir = Directory.CreateTempSubdirectory().FullName, old = Environment.CurrentDirectory;
        File.WriteAllText(Path.Combine(dir, "Spam.txt"), "Buy cheap pills now\nWin free money, click now\n");
        File.WriteAllText(Path.Combine(dir, "Sport.txt"), "The striker scored a late goal\nThe keeper saved the penalty\n");
        var filter = new MailSpamFilter();
        try
        {
            // The corpora are found through the current directory, which is process-wide, so the
            // finally block puts it back even when loading throws.
            Environment.CurrentDirectory = dir;
            filter.LoadData();
        }
        finally { Environment.CurrentDirectory = old; }
        // This check runs with the default thresholds, before they are changed below.
        Assert.Equal(MailType.Spam, filter.Test("Click now for free pills"));
        filter.NormalValue = 0.1;
        filter.SpamValue = 0.9;
        Assert.Equal(MailType.Safe, filter.Test("A late goal from the striker"));
        // The Expat.Bayesian stub gives an unseen word 0.4, so this single word scores 0.4 / (0.4
        // + 0.6) = 0.4, inside the 0.1 to 0.9 band.
        Assert.Equal(MailType.Unknown, filter.Test("zebra"));
    }
}
