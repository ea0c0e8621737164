// A small stand-in replacement for the missing Detonator explosion plug-in, written from its only
// caller in src/ (ClickToDetonate): the prefab's size is read and each clone's detail is set.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public float size = 10f;
    public float detail = 1f;
}
