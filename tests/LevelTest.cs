using BelvaLia.Controllers;
using BelvaLia.PhysicsModel;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the engine's state is static

/// <summary>
/// Builds and loads the example's level, runs its first frame (the player spawns) and ends the
/// scene after each test.
/// </summary>
public abstract class LevelTest : IDisposable
{
    protected readonly Level level = Level.Build();
    protected PlayerController added;

    protected LevelTest()
    {
        Host.Load();
        level.GameController.OnAddPlayer += player => added = player;
        Host.Step();
    }

    protected HelicopterPlayerController Heli => (HelicopterPlayerController)added;

    protected HelicopterPhysicsModel Model => (HelicopterPhysicsModel)Heli.PhysicsModel;

    protected void PlaceAndRun(Vector3 position, float seconds, params KeyCode[] keys)
    {
        Heli.transform.position = position;
        Host.Hold(keys);
        Host.Run(seconds);
    }

    public void Dispose()
    {
        Host.End();
    }
}
