using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The stand-in's scene is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty scene and builds the common objects from the Level scene's pieces.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        UnityHost.ClearScene();
        GameInputLock.MovementLocked = GameInputLock.JumpLocked = GameInputLock.AttackLocked = false;
    }

    public void Dispose() => UnityHost.ClearScene();

    protected static GameObject Cube(float x, float y, float z)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = new Vector3(x, y, z);
        return cube;
    }

    /// <summary>A floor of cubes around the origin, its top at y = 0.5, with a wall across z = wallZ.</summary>
    protected static void Floor(int wallZ = 0)
    {
        for (int x = -6; x <= 6; x++)
            for (int z = -6; z <= 8; z++)
                Cube(x, 0, z);
        for (int x = -6; wallZ != 0 && x <= 6; x++)
            for (int y = 1; y <= 3; y++)
                Cube(x, y, wallZ);
    }

    /// <summary>The spider at the origin, with a camera behind it looking along +z at (0, 0.5, 4).</summary>
    protected static GameObject Spider(bool controller = false)
    {
        Camera cam = Scenes.Camera(new Vector3(0f, 8f, -8f), new Vector3(0f, 0.5f, 4f));
        return Scenes.Spider(new Vector3(0f, 1f, 0f), cam.transform, Scenes.BulletPrefab(), Scenes.Aim(cam), controller);
    }

    protected static InputAction.CallbackContext Phase(InputActionPhase phase, object value = null) =>
        UnityHost.Context(phase, value);

    protected static GeneSO Gene(GeneType type, GeneSO.GenePerk perk = GeneSO.GenePerk.None) =>
        Scenes.Gene(type + " " + perk, type, perk);

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
