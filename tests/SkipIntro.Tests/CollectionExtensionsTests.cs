/*
 * Checks the shared collection helpers: dropping nulls from a sequence, and turning a nullable set
 * or dictionary into a non-null one that compares keys with OrdinalIgnoreCase.
 */
using System;
using System.Collections.Generic;
using Pathoschild.Stardew.Common;

namespace Pathoschild.Stardew.SkipIntro.Tests;

public class CollectionExtensionsTests
{
	[Fact]
	public void WhereNotNullDropsNulls()
	{
		Assert.Equal(["a", "b"], new[] { "a", null, "b" }.WhereNotNull());
	}

	[Fact]
	public void SetBecomesCaseInsensitive()
	{
		// A null set comes back as a new empty set, not null.
		HashSet<string> empty = ((HashSet<string>?)null).ToNonNullCaseInsensitive();
		Assert.True(empty.Count == 0 && empty.Comparer == StringComparer.OrdinalIgnoreCase);

		HashSet<string> ignoringCase = new(StringComparer.OrdinalIgnoreCase);
		// A set that already ignores case is returned as the same instance.
		Assert.Same(ignoringCase, ignoringCase.ToNonNullCaseInsensitive());

		HashSet<string> copy = new HashSet<string> { "a", "A" }.ToNonNullCaseInsensitive();
		Assert.True(copy.Count == 1 && copy.Contains("A"));
	}

	[Fact]
	public void DictionaryBecomesCaseInsensitive()
	{
		Dictionary<string, int> empty = ((Dictionary<string, int>?)null).ToNonNullCaseInsensitive();
		Assert.True(empty.Count == 0 && empty.Comparer == StringComparer.OrdinalIgnoreCase);

		Dictionary<string, int> ignoringCase = new(StringComparer.OrdinalIgnoreCase);
		Assert.Same(ignoringCase, ignoringCase.ToNonNullCaseInsensitive());

		Assert.Equal(1, new Dictionary<string, int> { ["a"] = 1 }.ToNonNullCaseInsensitive()["A"]);
		// Keys differing only by case can't share a case-insensitive dictionary, so this copy is
		// expected to throw.
		Assert.Throws<ArgumentException>(() => new Dictionary<string, int> { ["a"] = 1, ["A"] = 2 }.ToNonNullCaseInsensitive());
	}
}
