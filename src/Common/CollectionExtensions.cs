using System;
using System.Collections.Generic;
using System.Linq;

namespace Pathoschild.Stardew.Common
{
    /// <summary>Provides extension methods for collection types.</summary>
    internal static class CollectionExtensions
    {
        /*********
        ** Public methods
        *********/
        /// <summary>Filters a sequence of values by removing any null values.</summary>
        /// <typeparam name="T">The type of element in the sequence.</typeparam>
        /// <param name="values">The sequence whose values to iterate.</param>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> values) where T : class
        {
            // The null-forgiving operator only changes the static element type. The filtering is
            // done by Where.
            return values.Where(p => p is not null)!;
        }

        /// <summary>Get a version of the hash set that is case-insensitive without allocating if it already is.</summary>
        /// <param name="collection">The collection to check.</param>
        public static HashSet<string> ToNonNullCaseInsensitive(this HashSet<string>? collection)
        {
            // Null yields a new empty set, so callers never receive null.
            if (collection is null)
                return new(StringComparer.OrdinalIgnoreCase);

            // This is a reference comparison against the shared ordinal ignore-case comparer. Any
            // other comparer, even an equivalent one, causes a copy. When copying, strings
            // differing only by case collapse into one entry.
            return collection.Comparer != StringComparer.OrdinalIgnoreCase
                ? new HashSet<string>(collection, StringComparer.OrdinalIgnoreCase)
                : collection;
        }

        /// <summary>Get a version of the dictionary that is case-insensitive without allocating if it already is.</summary>
        /// <param name="collection">The collection to check.</param>
        public static Dictionary<string, TValue> ToNonNullCaseInsensitive<TValue>(this Dictionary<string, TValue>? collection)
        {
            if (collection is null)
                return new(StringComparer.OrdinalIgnoreCase);

            // Copying into an ignore-case dictionary throws ArgumentException if two keys differ
            // only by case. The same instance is returned when its comparer already matches.
            return collection.Comparer != StringComparer.OrdinalIgnoreCase
                ? new(collection, StringComparer.OrdinalIgnoreCase)
                : collection;
        }
    }
}
