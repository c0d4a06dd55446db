using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorials of a page, checked each time its show animation ends.
/// </summary>
public class AssignTutorial : MonoBehaviour
{
    public List<GameObject> TutorialsInPage = new List<GameObject>();
}
