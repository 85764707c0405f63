using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine: no objects, empty PlayerPrefs, the game's statics as at start-up.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset(typeof(RoadSystem.BuilderUI).Assembly);
    }

}
