/*
 * Tests the rules of the spawned helicopter and of the level's result. Some tests hold keys and
 * let Host run frames; others feed actions straight into the physics model, and the last calls
 * GameManager result methods one after another.
 */
using BelvaLia.InputModel;
using BelvaLia.PhysicsModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : LevelTest
{
    /// <summary>
    /// Each call passes a one-item list, so times is the number of single steps applied.
    /// </summary>
    private void Apply(ActionCode code, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Model.ApplyPhysicActions(new List<ActionCode> { code });
        }
    }

    [Fact]
    public void OnTheGroundOnlyLiftAndEngineKeysAct()
    {
        // Nothing moves the helicopter first, so it is still on the ground where it spawned.
        Host.Hold(KeyCode.W, KeyCode.D, KeyCode.E, KeyCode.Space, KeyCode.F);
        Host.Run(0.2f);
        Assert.Equal(1f, Heli.transform.rotation.w, 5); // no tilt, no turn
        Assert.Equal(0f, Heli.GetComponent<Rigidbody>().velocity.z);
        Assert.Equal(55f, Model.EngineForce, 3);
        Assert.True(Model.CurrentHeightForce > 3);
    }

    [Fact]
    public void SlowModeCapsTheStick()
    {
        PlaceAndRun(new Vector3(0, 60, 0), 3, KeyCode.W, KeyCode.LeftShift);
        Assert.InRange(Heli.transform.localEulerAngles.x, 0.5f, 2.01f); // 0.1 x 20 degrees at most
        // The rotation from the first run is kept, so this run starts tilted and must go past 5
        // degrees without LeftShift.
        PlaceAndRun(new Vector3(0, 60, 0), 3, KeyCode.W);
        Assert.True(Heli.transform.localEulerAngles.x > 5);
    }

    [Fact]
    public void LiftTargetAndEngineStayWithinTheirBounds()
    {
        // There are more presses than reaching the bound needs, so equality shows a clamp at 200,
        // not a value still rising.
        Apply(ActionCode.SpeedUpPressed, 1100);
        Assert.Equal(200f, Model.CurrentHeightForce);
        Apply(ActionCode.SpeedDownPressed, 1000);
        Assert.Equal(0f, Model.CurrentHeightForce);
        Apply(ActionCode.EngineUpSpeedPressed, 5);
        Assert.Equal(60f, Model.EngineForce);
        Apply(ActionCode.EngineDownSpeedPressed, 200);
        Assert.Equal(0f, Model.EngineForce);
        Apply(ActionCode.SpeedUpPressed, 5); // no engine, no lift
        Assert.Equal(0f, Model.CurrentHeightForce);
    }

    [Fact]
    public void SettingsOfAnotherTypeThrowOnUse()
    {
        // A base PhysicSettings is not the helicopter's settings type, so applying actions and
        // initializing both throw.
        Model.PhysicSettings = new PhysicSettings();
        Assert.Throws<Exception>(() => Apply(ActionCode.SpeedUpPressed, 1));
        Assert.Throws<Exception>(() => new HelicopterPhysicsModel().InitializeModel(Heli.transform, new PhysicSettings()));
    }

    [Fact]
    public void TheFirstResultOfTheLevelStands()
    {
        // Only the first result counts: the later loss and completion change neither the status,
        // the reason text nor the panel.
        level.GameManager.GameLoose(2);
        level.GameManager.GameLoose(3);
        level.GameManager.TaskComplete();
        Assert.Equal("Loose", level.GameManager.GameStatus);
        Assert.Equal("The helicopter fell into the water", level.GameManager.FailedReason.text);
        Assert.False(level.GameManager.LevelCompletePanel.activeSelf);
    }
}
