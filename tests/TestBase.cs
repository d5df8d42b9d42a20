using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs and a fresh scene.</summary>
public abstract class TestBase : IDisposable
{
    protected TestBase()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
    }

    public virtual void Dispose() => Engine.Reset();
}
