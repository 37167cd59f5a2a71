/*
 * Lets an entity configuration store a collection property in one comma-separated text column,
 * with a comparer so that EF Core's change tracking notices edits made inside the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal static class ValuesConversionExtensions
    {
        /// <summary>
        /// Keeps a collection of values in one column, separated by commas, and compares two
        /// collections by their values so that changes to the collection are saved.
        /// </summary>
        public static PropertyBuilder<TCollection> HasValuesConversion<TCollection, TItem>(
            this PropertyBuilder<TCollection> builder,
            Func<TItem, string> toValue,
            Func<string, TItem> fromValue,
            Func<IEnumerable<TItem>, TCollection> create)
            where TCollection : IEnumerable<TItem>
        {
            // Example: items a and b save as "a,b", and reading splits that back through
            // fromValue; RemoveEmptyEntries makes an empty column read back as an empty
            // collection.
            builder.HasConversion(new ValueConverter<TCollection, string>(
                items => string.Join(",", items.Select(toValue)),
                column => create(column.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(fromValue))));

            // Equality and hash both go through toValue, so collections with the same values in
            // the same order match; the snapshot is a fresh collection built by create, so later
            // edits to the tracked one show as changes.
            builder.Metadata.SetValueComparer(new ValueComparer<TCollection>(
                (left, right) => left.Select(toValue).SequenceEqual(right.Select(toValue)),
                items => items.Aggregate(0, (hash, item) => hash * 31 + toValue(item).GetHashCode()),
                items => create(items.ToList())));

            return builder;
        }
    }
}
