/*
 * Wraps a Bayesian spam filter with two score thresholds. LoadData trains the filter from Spam.txt
 * and Sport.txt in the working directory, and Test turns the filter's score for a text into a
 * MailType.
 */
using System.IO;
using Expat.Bayesian;
namespace SpamFilterSample
{
    public class MailSpamFilter
    {
        private SpamFilter _SpamFilter = new SpamFilter();

        private double _Normal;
        private double _Spam;
        public double NormalValue 
        { 
            get { return _Normal; } 
            set { _Normal = value; } 
        }
        public double SpamValue
        {
            get { return _Spam; }
            set { _Spam = value; }
        }
        public void LoadData()
        {
            // Each file is read whole and then handed to its corpus through a StringReader.
            Corpus SpamCorpus = new Corpus();
            Corpus SportCorpus = new Corpus();
            string s = "";

            s = File.ReadAllText("Spam.txt");
            SpamCorpus.LoadFromReader(new StringReader(s));
            s = File.ReadAllText("Sport.txt");
            SportCorpus.LoadFromReader(new StringReader(s));
            this._SpamFilter.Load(SportCorpus, SpamCorpus);
        }
        public MailType Test(string text)
        {
            var rate = _SpamFilter.Test(text);
            // A score below NormalValue gives Safe and a score above SpamValue gives Spam.
            // Anything else, including a score equal to either bound, gives Unknown, so with 0.1
            // and 0.9 a score of 0.5 is Unknown.
            if (rate < this.NormalValue)
            {
                return MailType.Safe;
            }
            else if (rate > this.SpamValue)
            {
                return MailType.Spam;
            }
            return MailType.Unknown;
        }
    }
    public enum MailType
    {
        Safe,
        Sport,
        Unknown,
        Spam
    }
}
