using System;

namespace BelvaLia.PhysicsModel
{
    /// <summary>
    /// Base of the settings a physics model takes.
    /// </summary>
    [Serializable]
    public class PhysicSettings
    {
    }
}
