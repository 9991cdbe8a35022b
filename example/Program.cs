using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using BelvaLia.Controllers;

/// <summary>
/// The host's part: loads the level, then reads lines "KEYS SECONDS" (KeyCode names joined by
/// commas, or - for none), holds those keys for that much game time and prints what the screen
/// shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = Level.Build();
        Host.Load();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            KeyCode[] keys = parts.Length == 2 ? Keys(parts[0]) : null;
            if (keys == null || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
            {
                Console.WriteLine($"skipped \"{line}\": expected KEYS SECONDS, such as Space,W 1.5 or - 2");
                continue;
            }
            Host.Hold(keys);
            Host.Run(seconds);
            Console.WriteLine(Screen(level));
        }
        Host.End();
        Console.WriteLine("scene ended | " + (level.Hud.FlightHUD.activeSelf ? "HUD shown" : "HUD hidden"));
    }

    /// <summary>
    /// KeyCode names joined by commas, or - for none; null when a name is not a key.
    /// </summary>
    private static KeyCode[] Keys(string names)
    {
        string[] split = names == "-" ? new string[0] : names.Split(',');
        KeyCode[] keys = new KeyCode[split.Length];
        for (int i = 0; i < split.Length; i++)
        {
            if (!Enum.TryParse(split[i], out keys[i]))
            {
                return null;
            }
        }
        return keys;
    }

    private static string Screen(Level level)
    {
        UIGameController hud = level.Hud;
        string texts = hud.FlightHUD.activeSelf ? string.Join(" | ", hud.HeigthUpView.text, hud.EngineForceView.text, hud.UpDragView.text, hud.HeigthView.text) : "HUD hidden";
        string status = level.GameManager.GameStatus + (level.GameManager.LevelFailedPanel.activeSelf ? ": " + level.GameManager.FailedReason.text : "");
        Transform followed = level.ExplosionCamera.Target ?? (level.PlayerCamera.gameObject.activeSelf ? level.PlayerCamera.Target : null);
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} | {1} | {2} | camera on {3} | parking {4} | fade {5:0.00} | overlay {6:0.00}",
            Time.time, texts, status, followed == null ? "nothing" : followed.name, level.ParkingRenderer.material.shader.name,
            level.FadeImage.color.a, level.Fading.enabled ? GUI.color.a : 0);
    }
}
