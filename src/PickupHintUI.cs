/*
 * Shows a message on a single panel reached through the static Instance, which Awake sets while
 * hiding the panel until Show fills its text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The hint shown near a pickup.
/// </summary>
public class PickupHintUI : MonoBehaviour
{
    public static PickupHintUI Instance;

    public GameObject panel;
    public TMP_Text text;

    void Awake()
    {
        Instance = this;
        panel.SetActive(false);
    }

    public void Show(string message)
    {
        text.text = message;
        panel.SetActive(true);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
