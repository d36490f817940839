namespace Dordalor.Client.Collections
{
    /// <summary>
    /// Defines a function that extracts a property value from an enumerable dictionary value.
    /// </summary>
    /// <typeparam name="TValue">The dictionary value type</typeparam>
    /// <typeparam name="TProperty">A property of the dictionary value</typeparam>
    /// <param name="value"></param>
    /// <returns></returns>
    public delegate TProperty PropertyFromValueDelegate<TValue, TProperty>(TValue value);
}
