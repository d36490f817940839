/*
 * Wraps a sequence of error messages; the result is valid exactly when that sequence is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Cache
{
    public class ValidationResult
    {
        public bool IsValid => !Errors.Any();
        public IEnumerable<string> Errors { get; }

        public ValidationResult(IEnumerable<string> errors)
        {
            Errors = errors;
        }
    }
}
