/*
 * Matches file names against a wildcard expression by calling a DosMatchPattern method. That
 * method is looked up by reflection once, when the type is first used, and kept in a static
 * delegate. The constructor prepares the expression once: it swaps '<' with '>' and upper-cases
 * the rest when matching is case-insensitive. StrictMatchPattern upper-cases each name the same
 * way before handing both strings to the delegate, so case folding happens here.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using log4net;

namespace Dordalor.Client.Drive
{
    public class PatternMatcher
    {
        private static readonly ILog log;

        /// <summary>
        /// The four characters treated as wildcard characters; nothing in this class reads the set.
        /// </summary>
        public static readonly ImmutableHashSet<char> WILDCARD_CHARS;

        private static Func<string, string, bool>? strictMatchPatternDelegate;

        private readonly string expression;

        private readonly bool caseInsensitive;

        static PatternMatcher()
        {
            log = LogManager.GetLogger(typeof(PatternMatcher));
            WILDCARD_CHARS = "*?<>".ToImmutableHashSet();
            strictMatchPatternDelegate = null;
            try
            {
                // The lookup goes through the assembly that defines RenamedEventArgs. A missing
                // type or method, or a signature that does not fit Func<string, string, bool>,
                // throws; the error is logged and rethrown, so the type fails to initialize and
                // every later use of PatternMatcher throws TypeInitializationException.
                strictMatchPatternDelegate = (Func<string, string, bool>)typeof(RenamedEventArgs).Assembly
                    .GetType("Microsoft.Win32.Win32Native", throwOnError: true)!
                    .GetMethod("DosMatchPattern", BindingFlags.Static | BindingFlags.Public)!
                    .CreateDelegate(typeof(Func<string, string, bool>));
            }
            catch (Exception ex)
            {
                log.Error("Failed to get delegate for method Win32Native.DosMatchPattern.", ex);
                throw;
            }
        }

        public PatternMatcher(string expression, bool caseInsensitive)
        {
            var transformedExpressionBuilder = new StringBuilder(expression.Length);
            for (int i = 0; i < expression.Length; i++)
            {
                char c = expression[i];
                switch (c)
                {
                    case '<':
                        transformedExpressionBuilder.Append('>');
                        continue;
                    case '>':
                        transformedExpressionBuilder.Append('<');
                        continue;
                }
                if (caseInsensitive)
                {
                    transformedExpressionBuilder.Append(char.ToUpperInvariant(c));
                }
                else
                {
                    transformedExpressionBuilder.Append(c);
                }
            }
            this.expression = transformedExpressionBuilder.ToString();
            this.caseInsensitive = caseInsensitive;
        }

        public bool StrictMatchPattern(string name)
        {
            if (caseInsensitive)
            {
                name = name.ToUpperInvariant();
            }
            // The delegate cannot be null here, because a failed lookup stops the type from
            // initializing; the prepared expression goes first and the name second.
            return strictMatchPatternDelegate!.Invoke(expression, name);
        }
    }
}
