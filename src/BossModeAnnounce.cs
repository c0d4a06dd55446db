/*
 * Sets the attached text to a fixed COMING SOON label when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossModeAnnounce : MonoBehaviour
{
    [SerializeField] private Text _main;

    // Use this for initialization
    void Start()
    {
        _main.text = "COMING SOON";
    }
}
