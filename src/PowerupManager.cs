/// <summary>
/// Keeps the one power-up in effect: a new one cancels the old through CancelAllPowerups.
/// </summary>
public static class PowerupManager
{
    private static Powerup activePowerup;

    public static Powerup ActivePowerup
    {
        get { return activePowerup; }
        set { activePowerup = value; }
    }

    public static void OnPowerupCollected(Powerup powerup)
    {
        powerup.ApplyPowerup();
    }

    public static void OnPowerupCompleted(Powerup powerup)
    {
        if (activePowerup == powerup)
            activePowerup = null;
    }

    public static void CancelAllPowerups()
    {
        // A power-up of an unloaded scene compares equal to null and is only forgotten.
        Powerup powerup = activePowerup;
        activePowerup = null;
        if (powerup != null)
            powerup.Cancel();
    }
}
