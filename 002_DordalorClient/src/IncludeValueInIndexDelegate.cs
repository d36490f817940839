/*
 * Predicate over a value; returning true includes that value in the index.
 */
namespace Dordalor.Client
{
    public delegate bool IncludeValueInIndexDelegate<TValue>(TValue value);
}
