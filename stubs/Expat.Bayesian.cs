// Stand-in for the Expat.Bayesian library, which no registry here serves: a naive Bayesian
// filter in the plain form of Paul Graham's "A Plan for Spam".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace Expat.Bayesian
{
    public class Corpus
    {
        internal static readonly Regex Word = new Regex(@"[\w'$-]+");
        internal Dictionary<string, int> Tokens = new Dictionary<string, int>();
        internal int Count;
        public void LoadFromReader(TextReader reader)
        {
            foreach (Match m in Word.Matches(reader.ReadToEnd().ToLowerInvariant()))
            {
                Tokens.TryGetValue(m.Value, out int n);
                Tokens[m.Value] = n + 1;
                Count++;
            }
        }
    }
    public class SpamFilter
    {
        private Dictionary<string, double> _Prob = new Dictionary<string, double>();
        public void Load(Corpus good, Corpus bad)
        {
            foreach (var token in good.Tokens.Keys.Union(bad.Tokens.Keys))
            {
                good.Tokens.TryGetValue(token, out int g);
                bad.Tokens.TryGetValue(token, out int b);
                double pg = Math.Min(1, 2.0 * g / Math.Max(1, good.Count));
                double pb = Math.Min(1, (double)b / Math.Max(1, bad.Count));
                _Prob[token] = Math.Clamp(pb / (pg + pb), 0.01, 0.99);
            }
        }
        /// <summary>The probability from 0 to 1 that the text is spam.</summary>
        public double Test(string text)
        {
            var probs = Corpus.Word.Matches(text.ToLowerInvariant()).Select(m => m.Value).Distinct()
                .Select(t => _Prob.TryGetValue(t, out double p) ? p : 0.4)
                .OrderByDescending(p => Math.Abs(p - 0.5)).Take(15).ToList();
            double spam = probs.Aggregate(1.0, (a, p) => a * p);
            double safe = probs.Aggregate(1.0, (a, p) => a * (1 - p));
            return spam / (spam + safe);
        }
    }
}
