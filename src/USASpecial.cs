/*
 * A shared read-only array of two string identifiers, exposed as a static field.
 */
using UnityEngine;

public class USASpecial : MonoBehaviour
{
    public static readonly string[] Special = new string[] { "API1", "API2" };
}
