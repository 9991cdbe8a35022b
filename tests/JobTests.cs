/*
 * Drives the helicopter level through a simulated engine and checks each gameplay job by its
 * visible results. Held keys and timed runs move the helicopter, and the facts then read its pose,
 * its physics model's values, the HUD texts, the game manager's status and the state of level
 * objects. The level, the spawned player and its model come from the LevelTest base. Time advances
 * only through Host, so each assertion depends on how many seconds have been run before it.
 */
using BelvaLia.Controllers;
using BelvaLia.PhysicsModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job, through the level as the example joins it.
/// </summary>
public class JobTests : LevelTest
{
    [Fact]
    public void LevelStartSpawnsThePlayerAndHandsItOn()
    {
        Assert.NotNull(added);
        // The spawned player must be a copy, not the prefab, and own a separate physics model, so
        // flying it leaves the prefab's model untouched.
        Assert.NotSame(level.HelicopterPrefab.GetComponent<HelicopterPlayerController>(), Heli);
        Assert.NotSame(level.HelicopterPrefab.GetComponent<HelicopterPlayerController>().PhysicsModel, Heli.PhysicsModel);
        // Precision 1 rounds both values to one decimal, so a height from about 1.95 to 2.05
        // passes.
        Assert.Equal(2f, Heli.transform.position.y, 1);
        Assert.Same(Object.FindObjectOfType<BelvaLia.InputModel.InputController>(), Heli.InputController);
        Assert.True(level.Hud.FlightHUD.activeSelf);
        Assert.Same(Heli.transform, level.PlayerCamera.Target);
    }

    [Fact]
    public void DestroyedPlayerLeavesTheHudAndIsReported()
    {
        PlayerController first = added, destroyed = null;
        level.GameController.OnDestroyPlayer += player => destroyed = player;
        // A second player is created first so that destroying the first one still leaves a
        // helicopter for the HUD to show.
        GameController.runtime.CreateNewPlayer(level.GameManager.PlayerSpawn);
        Object.Destroy(first.gameObject);
        Assert.Same(first, destroyed);
        Assert.True(level.Hud.FlightHUD.activeSelf); // the second is still shown
        // After Host.End the destroy event must have fired for another player, replacing the
        // captured value, and with no player left the flight HUD must be hidden.
        Host.End();
        Assert.NotSame(first, destroyed);
        Assert.False(level.Hud.FlightHUD.activeSelf);
    }

    [Fact]
    public void KeysLiftTurnAndFly()
    {
        Host.Hold(KeyCode.Space);
        Host.Run(3);
        Assert.True(Heli.transform.position.y > 6);
        Host.Hold(KeyCode.E);
        Host.Run(0.5f);
        Host.Hold(KeyCode.W);
        Host.Run(2);
        // Half a second of E must yaw the helicopter to 60 to 120 degrees; at 90 the local forward
        // (0, 0, 1) points along world x, which is why W then carries it past x = 5.
        Assert.InRange(Heli.transform.localEulerAngles.y, 60, 120);
        Assert.True(Heli.transform.position.x > 5);
        Heli.transform.position = new Vector3(0, 0, 600); // off the terrain
        Model.InitializeModel(Heli.transform); // a start at height zero
        Host.Step();
        Assert.InRange(Heli.transform.position.y, -0.1f, 0f); // no lift, and no NaN
    }

    [Fact]
    public void FlightFeedbackFollowsTheLiftMargin()
    {
        Host.Hold(KeyCode.Space);
        Host.Run(1.5f);
        // The margin is the up force minus the current height; the exhaust, pitch and HUD checks
        // below are read against it or the model.
        float margin = Model.CurrentHeightForce - Heli.transform.position.y;
        Assert.True(margin > 1);
        // Each rotor's w must differ from the rotation named here, showing that both rotors have
        // turned during the climb.
        Assert.NotEqual(Quaternion.identity.w, Heli.MainRotorController.transform.localRotation.w);
        Assert.NotEqual(Quaternion.Euler(0, 0, 90).w, Heli.SubRotorController.transform.localRotation.w);
        float exhaust = Heli.ExhaustController.Exhaust.emissionRate; // 10 per unit of margin
        // With a margin of 3, for example, the emission rate must lie between 25 and 35.
        Assert.InRange(exhaust, margin * 10 - 5, margin * 10 + 5);
        // Pitch grows by 0.05 per 10 of emission from a base of 0.5: emission 30 gives 0.65,
        // checked to three decimals.
        Assert.Equal(0.5f + exhaust / 10 * 0.05f, Heli.HelicopterSound.EngineAudio.pitch, 3);
        Assert.True(Heli.DustAirController.Dust.activeSelf);
        Assert.Equal(1f, Heli.DustAirController.Dust.transform.position.y, 1); // on the helipad, moved with the helicopter since
        // The HUD values are truncated by int casts, and these texts, spacing and spelling
        // included, must match exactly.
        Assert.Equal($"To Ground [ {(int)Model.DistanceToGround} ] m", level.Hud.HeigthUpView.text);
        Assert.Equal("Engine [ 60 ] ", level.Hud.EngineForceView.text);
        Assert.Equal($"Up Force [ {(int)Model.CurrentHeightForce} ] f", level.Hud.UpDragView.text);
        Assert.Equal($"Heigth  [ {(int)Heli.transform.position.y} ] m", level.Hud.HeigthView.text);
    }

    [Fact]
    public void CrashIntoTheBuildingExplodesAndFailsLater()
    {
        PlaceAndRun(new Vector3(0, 10, 30), 1.5f, KeyCode.W);
        Assert.False(Heli.gameObject.activeSelf);
        Assert.True(level.Wreck.activeSelf && level.Explosion.activeSelf);
        Assert.Same(level.Wreck.transform.Find("Model"), level.ExplosionCamera.Target);
        // Right after the crash the status is still Play; the failure only shows during the next
        // three seconds.
        Assert.Equal("Play", level.GameManager.GameStatus);
        Host.Run(3);
        Assert.Equal("Loose", level.GameManager.GameStatus);
        Assert.Equal("The helicopter crashed", level.GameManager.FailedReason.text);
    }

    [Fact]
    public void WaterFailsTheLevel()
    {
        PlaceAndRun(level.Lake.position + new Vector3(0, 4, 0), 1);
        Assert.Equal("The helicopter fell into the water", level.GameManager.FailedReason.text);
        Assert.True(level.GameManager.LevelFailedPanel.activeSelf);
    }

    [Fact]
    public void HittingAPersonHidesThemAndFailsTheLevel()
    {
        PlaceAndRun(level.Bystander.transform.position + new Vector3(0, 4, 0), 1);
        Assert.False(level.Bystander.gameObject.activeSelf);
        Assert.Equal("The helicopter hit a person", level.GameManager.FailedReason.text);
    }

    [Fact]
    public void RescueParksTheHelicopterUntilTheAnimationEnds()
    {
        Host.Run(2.5f); // the start's fade is over
        Level.Box(level.Injured[0].gameObject, new Vector3(2, 2, 2), true); // a person's box, as the bystander's
        PlaceAndRun(new Vector3(0, 12, -30), Time.deltaTime);
        // Precision 0 rounds to whole units, so the helicopter must be parked within about half a
        // unit of the rescue point along z.
        Assert.Equal(level.RescueZone.HeliPos.position.z, Heli.transform.position.z, 0);
        Assert.False(Heli.enabled);
        Assert.True(level.Fading.enabled);
        Assert.False(level.RescueZone.GetComponent<MeshRenderer>().enabled || level.RescueZone.particles.activeSelf || level.PlayerCamera.gameObject.activeSelf);
        Assert.True(level.RescueZone.GetComponent<Animator>().enabled);
        Assert.True(level.Injured[0].GetComponent<Animator>().GetBool("Walk"));
        // 3.5 s into the rescue the level is not yet complete; one more second must end it, give
        // control back and complete the level.
        Host.Run(3.5f);
        Assert.Equal("Play", level.GameManager.GameStatus);
        Assert.True(level.Injured[1].transform.position.z > -44); // walking to the helicopter
        Host.Run(1);
        Assert.True(Heli.enabled && level.PlayerCamera.gameObject.activeSelf && level.Fading.enabled);
        Assert.Equal("Complete", level.GameManager.GameStatus);
        Assert.True(level.GameManager.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void ParkingAreaShaderShowsThePlayerInside()
    {
        Assert.Equal("Particles/Multiply", level.ParkingRenderer.material.shader.name);
        PlaceAndRun(new Vector3(0, 30, 0), Time.deltaTime);
        Assert.Equal("Particles/Multiply (Double)", level.ParkingRenderer.material.shader.name);
    }

    [Fact]
    public void FadesClearTheScreen()
    {
        Assert.True(level.FadeImage.color.a > 1);
        Host.Run(0.5f);
        Assert.Equal(1f, GUI.color.a); // the overlay holds opaque for a second
        // At 1.7 s the GUI alpha must be between 0.2 and 0.5, so the fade starts after the opaque
        // hold rather than from the first frame.
        Host.Run(1.2f);
        Assert.InRange(GUI.color.a, 0.2f, 0.5f);
        Assert.InRange(level.FadeImage.color.a, 0f, 0.5f);
        Host.Run(1);
        // By 2.7 s the fade is over and the fading component is disabled.
        Assert.False(level.Fading.enabled);
        Assert.True(level.FadeImage.color.a <= 0);
    }

    [Fact]
    public void SettingsGivenToANewModelAreUsed()
    {
        HelicopterPhysicsModel model = new HelicopterPhysicsModel();
        model.InitializeModel(Heli.transform, new HelicopterPhysicSettings { EngineForceMax = 30f });
        // The engine force must come from the given EngineForceMax, not from a default.
        Assert.Equal(30f, model.EngineForce);
        model.ApplyPhysicActions(new System.Collections.Generic.List<BelvaLia.InputModel.ActionCode> { BelvaLia.InputModel.ActionCode.SpeedUpPressed });
        model.ProcessingPhysics();
        // Precision 3 accepts about 2.1995 to 2.2005 after one speed-up action and one processing
        // step.
        Assert.Equal(2.2f, model.CurrentHeightForce, 3);
    }
}
