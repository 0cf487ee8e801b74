/*
 * Builds a level from cube primitives: a random walk of rooms on a grid whose step is roomSize.x +
 * 2, a corridor from each room to the next, then doorways cut where corridors cross walls. Each
 * cube goes into spawned, which Regenerate destroys before building again on the regenerate key.
 * roomGrid holds room origins for placement, and corridorCells the floor cells that doorways are
 * cut above.
 */
using System.Collections.Generic;
using UnityEngine;

public class PureScriptLevelGenerator : MonoBehaviour
{
    [Header("Rooms")]
    public int minRooms = 6;
    public int maxRooms = 12;
    public bool randomRoomCount = true;

    [Header("Room Size")]
    public Vector2Int roomSize = new Vector2Int(8, 8);
    public int roomHeight = 4;

    [Header("Corridor")]
    public int corridorWidth = 3;

    [Header("Regenerate")]
    public KeyCode regenerateKey = KeyCode.R;

    List<GameObject> spawned = new List<GameObject>();
    HashSet<Vector2Int> roomGrid = new HashSet<Vector2Int>();
    HashSet<Vector2Int> corridorCells = new HashSet<Vector2Int>();

    void Start()
    {
        Generate();
    }

    void Update()
    {
        if (Input.GetKeyDown(regenerateKey))
            Regenerate();
    }

    void Regenerate()
    {
        // Cubes are destroyed and the collections cleared before regenerating, or old rooms would
        // still block placement.
        foreach (var o in spawned)
            Destroy(o);

        spawned.Clear();
        roomGrid.Clear();
        corridorCells.Clear();

        Generate();
    }

    void Generate()
    {
        // Int Random.Range excludes its max, so 6 and 12 give 6 to 12 rooms; a walled-in walk can
        // still end with fewer.
        int count = randomRoomCount
            ? Random.Range(minRooms, maxRooms + 1)
            : maxRooms;

        Vector2Int current = Vector2Int.zero;
        CreateRoom(current);

        for (int i = 1; i < count; i++)
        {
            Vector2Int dir = RandomDir();
            // The step uses roomSize.x on both axes: an 8×8 room gives 10, leaving a 2-cell gap
            // between rooms.
            Vector2Int next = current + dir * (roomSize.x + 2);

            // Retries on an occupied cell; once every direction is occupied the chain ends here.
            if (roomGrid.Contains(next))
            {
                if (IsWalledIn(current))
                    break;

                // Undoing the increment keeps a retry from counting as a placed room.
                i--;
                continue;
            }

            CreateCorridor(current, next);
            CreateRoom(next);

            current = next;
        }

        // Wall cubes standing on a corridor cell are removed, leaving a doorway where it meets a room.
        spawned.RemoveAll(cube =>
        {
            Vector3 p = cube.transform.position;
            // Height above 0 picks wall cubes, so floor cubes under the corridor stay; doorways
            // are cut through all wall layers once every room exists.
            bool doorway = p.y > 0 && corridorCells.Contains(new Vector2Int((int)p.x, (int)p.z));
            if (doorway)
                Destroy(cube);
            return doorway;
        });
    }

    // ------------------------
    // CREATORS
    // ------------------------

    void CreateRoom(Vector2Int gridPos)
    {
        roomGrid.Add(gridPos);

        // gridPos is used as world coordinates for the room's corner, so a room at (10, 0) covers
        // x 10 to 17 for width 8.
        Vector3 origin = new Vector3(
            gridPos.x,
            0,
            gridPos.y
        );

        // ========= ПОЛ =========
        for (int x = 0; x < roomSize.x; x++)
            for (int z = 0; z < roomSize.y; z++)
                SpawnCube(origin + new Vector3(x, 0, z));

        // ========= СТЕНЫ =========
        for (int y = 1; y <= roomHeight; y++)
        {
            // Each layer from height 1 to roomHeight lines the room's outer ring of cells.
            for (int x = 0; x < roomSize.x; x++)
            {
                SpawnCube(origin + new Vector3(x, y, 0));
                SpawnCube(origin + new Vector3(x, y, roomSize.y - 1));
            }

            for (int z = 0; z < roomSize.y; z++)
            {
                SpawnCube(origin + new Vector3(0, y, z));
                SpawnCube(origin + new Vector3(roomSize.x - 1, y, z));
            }
        }
    }


    void CreateCorridor(Vector2Int from, Vector2Int to)
    {
        Vector2Int dir = to - from;
        dir = new Vector2Int(
            Mathf.Clamp(dir.x, -1, 1),
            Mathf.Clamp(dir.y, -1, 1)
        );

        // Starts at the room's middle: 8×8 gives an offset of (4, 4).
        Vector2Int pos = from + roomSize / 2;
        // The corridor spans the full step, running from the current room's middle through both walls.
        int length = roomSize.x + 2;

        // Going from (0, 0) to (10, 0) covers x 4 to 13 at z 3 to 5, crossing the walls at x 7 and
        // x 10.
        for (int i = 0; i < length; i++)
        {
            // Integer halving widens even widths: 3 gives -1 to 1, three cells, while 4 gives -2
            // to 2, five cells.
            for (int w = -corridorWidth / 2; w <= corridorWidth / 2; w++)
            {
                Vector3 p = new Vector3(
                    pos.x + (dir.x == 0 ? w : 0),
                    0,
                    pos.y + (dir.y == 0 ? w : 0)
                );

                SpawnCube(p);
                corridorCells.Add(new Vector2Int((int)p.x, (int)p.z));
            }

            pos += dir;
        }
    }

    void SpawnCube(Vector3 pos)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = pos;
        // SetParent keeps the world position, so cubes stay at grid coordinates whatever the
        // generator's transform.
        cube.transform.SetParent(transform);
        spawned.Add(cube);
    }

    bool IsWalledIn(Vector2Int cell)
    {
        int step = roomSize.x + 2;
        // Vector2Int.up steps along z here, matching the x, z layout of room origins.
        return roomGrid.Contains(cell + Vector2Int.up * step) &&
               roomGrid.Contains(cell + Vector2Int.down * step) &&
               roomGrid.Contains(cell + Vector2Int.left * step) &&
               roomGrid.Contains(cell + Vector2Int.right * step);
    }

    Vector2Int RandomDir()
    {
        // Int Random.Range(0, 4) yields 0 to 3, one direction each with equal chance.
        switch (Random.Range(0, 4))
        {
            case 0: return Vector2Int.up;
            case 1: return Vector2Int.down;
            case 2: return Vector2Int.left;
            default: return Vector2Int.right;
        }
    }
}
