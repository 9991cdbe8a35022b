namespace BelvaLia.InputModel
{
    /// <summary>
    /// What the player asks of the physics model in a step.
    /// </summary>
    public enum ActionCode
    {
        SpeedUpPressed,         // lift up
        SpeedDownPressed,       // lift down
        ForwardPressed,         // fly forward
        BackPressed,            // fly backward
        LeftPressed,            // fly left
        RightPressed,           // fly right
        EngineUpSpeedPressed,   // engine up
        EngineDownSpeedPressed, // engine down
        TurnRightPressed,       // turn right
        TurnLeftPressed,        // turn left
        SlowTransform           // slow mode
    }
}
