// A small stand-in replacement for the missing in-game console plug-in (not System.Console),
// written from its caller in src/ (GameManager): Escape hides the console when it is shown.
using UnityEngine;

public class Console : MonoBehaviour
{
    public static bool show;
}
