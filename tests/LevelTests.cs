using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void MenuOpensScenesByNameAndQuits()
    {
        bool built = false;
        UnityHost.RegisterScene("Test Scene", () => built = true);
        MenuButtons menu = Scenes.Menu();

        Assert.Contains("Scene 'Nowhere' couldn't be loaded", Output(() => menu.OpenScene("Nowhere")));
        Assert.True(menu != null);
        menu.OpenScene("Test Scene");
        Assert.True(built);
        Assert.True(menu == null);
        Scenes.Menu().ExitGame();
        Assert.True(UnityHost.QuitRequested);
    }

    static PureScriptLevelGenerator Generate(int seed, bool randomRoomCount = true)
    {
        Random.InitState(seed);
        var generator = new GameObject("Level Generator").AddComponent<PureScriptLevelGenerator>();
        generator.randomRoomCount = randomRoomCount;
        UnityHost.Frame();
        return generator;
    }

    /// <summary>Each room spawns 32 cubes in its top row of walls, and each corridor's doorways take 3 from both
    /// rooms it joins: 26 rooms' worth and 6 over.</summary>
    static int Rooms(PureScriptLevelGenerator generator) =>
        generator.transform.Cast<Transform>().Count(c => c.position.y == generator.roomHeight) / 26;

    [Fact]
    public void GeneratorJoinsRoomsByCorridorsAndRebuildsOnR()
    {
        PureScriptLevelGenerator generator = Generate(3);
        Transform first = generator.transform.Cast<Transform>().First();
        int rooms = Rooms(generator);
        Assert.InRange(rooms, 6, 12);
        // A room is 64 floor and 128 wall cubes; a corridor 10 by 3 floor cubes, and its doorways take 3 by 4
        // wall cubes from both rooms it joins.
        Assert.Equal(rooms * 192 + (rooms - 1) * (30 - 24), generator.transform.Cast<Transform>().Count());

        UnityHost.PressKey(KeyCode.R);
        UnityHost.Frame();
        Assert.True(first == null);
        Assert.InRange(Rooms(generator), 6, 12);
    }

    [Fact]
    public void AChainThatWallsItselfInEndsThere()
    {
        for (int seed = 0; seed < 30; seed++)
        {
            UnityHost.ClearScene();
            int rooms = Rooms(Generate(seed, randomRoomCount: false));
            Assert.InRange(rooms, 2, 12);
            // Seed 21's chain has no free cell around its tenth room.
            if (seed == 21)
                Assert.Equal(10, rooms);
        }
    }
}
