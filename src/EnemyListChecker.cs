/*
 * Ends the level once the hand-filled enemy list is empty: each frame it prunes destroyed enemies,
 * then frees the cursor and shows the end panel once. ExitGame quits the application.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyListChecker : MonoBehaviour
{
    [Header("Enemies (assign manually)")]
    public List<GameObject> enemies = new List<GameObject>();

    public MonoBehaviour cameraLook;

    [Header("UI")]
    public GameObject endLevelPanel; // панель с кнопкой Exit

    bool finished;

    void Start()
    {
        endLevelPanel.SetActive(false);
    }

    void Update()
    {
        if (finished)
            return;

        // Unity's == reports destroyed objects as null, so killed enemies leave the list; an empty
        // list at start ends the level on the first frame.
        enemies.RemoveAll(e => e == null);

        if (enemies.Count == 0)
        {
            FinishLevel();
        }
    }

    void FinishLevel()
    {
        finished = true;

        Debug.Log("КОНЕЦ УРОВНЯ");

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        endLevelPanel.SetActive(true);
    }

    public void ExitGame()
    {
        Debug.Log("Exit Game button pressed");
        Application.Quit();
    }
}
