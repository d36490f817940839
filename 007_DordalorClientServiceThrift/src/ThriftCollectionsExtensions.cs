/*
 * Copies any sequence into a new Thrift THashSet by adding each element in turn, so duplicates
 * collapse into one entry and order is not kept.
 */
using System.Collections.Generic;
using Thrift.Collections;

namespace Dordalor.Client.Service.Thrift
{
    public static class ThriftCollectionsExtensions
    {
        public static THashSet<T> ToTHashSet<T>(this IEnumerable<T> source)
        {
            var tHashSet = new THashSet<T>();
            foreach (var sourceElement in source)
            {
                tHashSet.Add(sourceElement);
            }

            return tHashSet;
        }
    }
}
