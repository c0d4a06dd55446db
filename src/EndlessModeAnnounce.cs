/*
 * Holds a reference to a text field and does nothing on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessModeAnnounce : MonoBehaviour
{
    public Text _main;

    // Use this for initialization
    void Start()
    {
    }
}
