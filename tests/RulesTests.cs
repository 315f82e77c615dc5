/*
 * Exercises toolkit rules that the rest of the game builds on: a DependencyService whose waiters
 * settle only when a loaded feature's dependency resolves, or reject when the feature is unloaded;
 * a ResettablePromise that can be made pending again; number and date formatters that write into a
 * reusable char array; and Vector3 interpolation. Each test builds its own objects and checks them
 * directly.
 */
using System;
using RSG;
using UnityEngine;
using Xunit;
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.Extensions.Services.impl;
using Zalvelix.Extensions.Services.Unity;

/// <summary>Rules of the toolkit files that every later job rests on.</summary>
public class RulesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the shared world is reset before every fact.
    /// </summary>
    public RulesTests() { TestWorld.Fresh(); }

    /// <summary>
    /// Any trailing NUL characters left in the array after the written text are trimmed before
    /// comparing.
    /// </summary>
    static string Text(char[] chars) { return new string(chars).TrimEnd('\0'); }

    [Fact]
    public void WaitForResolvesOnlyOnceTheLoadedFeaturesDependenciesResolve()
    {
        var service = new DependencyService();
        var feature = ScriptableObject.CreateInstance<DependencyFeatureData>();
        var dependency = new Promise();
        service.IncludeDependencyFor(feature, dependency);
        bool ready = false;
        service.WaitFor(feature).Then(() => ready = true);

        // The dependency is registered before the feature loads, so loading alone must leave the
        // waiter pending until the dependency resolves.
        service.LoadFeature(feature);
        Assert.False(ready);
        dependency.Resolve();
        Assert.True(ready);
    }

    [Fact]
    public void UnloadingAFeatureNeverLoadedRejectsItsWaiters()
    {
        var service = new DependencyService();
        var feature = ScriptableObject.CreateInstance<DependencyFeatureData>();
        service.IncludeDependencyFor(feature, new Promise());
        Exception error = null;
        service.WaitFor(feature).Catch(ex => error = ex);

        // The feature was never loaded, yet unloading it still rejects the pending waiter with
        // OperationCanceledException.
        service.UnloadFeature(feature);
        Assert.IsType<OperationCanceledException>(error);
    }

    [Fact]
    public void ResettablePromiseResetGivesAFreshPendingPromise()
    {
        var held = new ResettablePromise();
        held.Resolve();
        Assert.True(held.IsResolved);

        held.Reset();
        Assert.False(held.IsResolved);
        Assert.Equal(PromiseState.Pending, held.Promise.CurState);
    }

    [Fact]
    public void NumberFormatterGroupsThousandsAndReadsPrecision()
    {
        // The array is passed by ref so the formatter can replace it with one large enough, and
        // the next call reuses it.
        var chars = new char[0];
        StandardNumberFormatProvider.ToDistinctCharArray(1234567, "N0", ref chars);
        Assert.Equal("1,234,567", Text(chars));
        StandardNumberFormatProvider.ToDistinctCharArray(1.5, "F12", ref chars);
        Assert.Equal("1.500000000000", Text(chars));
    }

    /// <summary>
    /// For example, 0.079 with F2 rounds to 0.08, and 12345 with G3 switches to exponent form,
    /// 1.23E+04.
    /// </summary>
    [Theory]
    [InlineData(42, "D5", "00042")]
    [InlineData(0, "E", "0.000000E+000")]
    [InlineData(12345, "E2", "1.23E+004")]
    [InlineData(0.079, "F2", "0.08")]
    [InlineData(12345, "G3", "1.23E+04")]
    [InlineData(12.25, "R", "12.25")]
    [InlineData(255, "X4", "00FF")]
    [InlineData(0.29, "P0", "29%")]
    [InlineData(0.05, "N2", "0.05")]
    public void NumberFormatterWritesEachStandardFormat(double value, string format, string shown)
    {
        var chars = new char[0];
        StandardNumberFormatProvider.ToDistinctCharArray(value, format, ref chars);
        Assert.Equal(shown, Text(chars));
    }

    [Fact]
    public void DateFormatterWritesTimersAndTheTwelfthMonth()
    {
        var chars = new char[0];
        DateTimeFormatProvider.ToDistinctCharArray(new TimeSpan(1, 2, 3), "HH:mm:ss", ref chars);
        Assert.Equal("01:02:03", Text(chars));
        DateTimeFormatProvider.ToDistinctCharArray(new DateTime(2020, 12, 5), "MM/dd", ref chars);
        Assert.Equal("12/05", Text(chars));
        DateTimeFormatProvider.ToDistinctCharArray(new DateTime(2020, 12, 5, 12, 0, 0, 5), "h:mm.fff", ref chars);
        Assert.Equal("12:00.005", Text(chars)); // noon on the 12-hour clock; milliseconds from the tenths down
        DateTimeFormatProvider.ToDistinctCharArray(new TimeSpan(105, 0, 0, 0), "ddd", ref chars);
        Assert.Equal("105", Text(chars));
        // 50 ms gives the fraction digits 050, and FFF drops the trailing zero, so ".05" is shown.
        DateTimeFormatProvider.ToDistinctCharArray(new TimeSpan(0, 5, 0, 0, 50), "dd HH.FFF", ref chars);
        Assert.Equal("00 05.05", Text(chars));
    }

    [Fact]
    public void InterpelationLerpsBetweenTheEnds()
    {
        // At t = 0.5, each component of (2, 4, 6) is halved, which gives (1, 2, 3).
        var halfway = ValraRia.Utilities.Interpelation.Interpelate(Vector3.zero, new Vector3(2, 4, 6), 0.5f, ValraRia.API.InterpelationType.Lerp);
        Assert.Equal(new Vector3(1, 2, 3), halfway);
    }
}
