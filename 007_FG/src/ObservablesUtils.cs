/*
 * Subscribes to UniRx observables with an error handler that writes the exception to Unity's error
 * log under a caller-supplied context, returning the subscription for disposal.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
///     Provides extension methods for working with observables.
/// </summary>
public static class ObservablesUtils
{
    private const string LogErrorFormat = "{0}: {1}";

    public static IDisposable SubscribeAndLogAnyErrors<T>(
        this IObservable<T> observable,
        Action<T> onNext,
        string errorContext)
    {
        return observable.Subscribe(
            onNext,
            error => LogError(errorContext, error));
    }

    public static IDisposable SubscribeAndLogAnyErrors<T>(
        this IObservable<T> observable,
        string errorContext)
    {
        // Values are discarded, so only errors have an effect.
        return observable.Subscribe(
            onNext: Catapult.ObservableExtensions.Ignore<T>,
            onError: error => LogError(errorContext, error));
    }

    private static void LogError(string context, Exception error)
    {
        // ToString includes exception type, message and stack trace, not just Message.
        var errorMessage = error.ToString();
        Debug.LogErrorFormat(LogErrorFormat, context, errorMessage);
    }
}
