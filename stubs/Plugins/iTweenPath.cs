// A small stand-in replacement for the missing iTweenPath plug-in (iTween's named paths), written
// from its callers in src/ (OpenDoor, WallUp): enabled paths are looked up by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    // The enabled paths; the name is read at lookup, so it may be set after the component is added.
    static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

    void OnEnable()
    {
        if (!enabledPaths.Contains(this))
            enabledPaths.Add(this);
    }

    void OnDisable()
    {
        enabledPaths.Remove(this);
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path = Find(requestedName);
        return path == null ? null : path.nodes.ToArray();
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null)
            Array.Reverse(nodes);
        return nodes;
    }

    static iTweenPath Find(string requestedName)
    {
        enabledPaths.RemoveAll(p => p == null);
        foreach (iTweenPath p in enabledPaths)
            if (string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
                return p;
        Debug.Log("iTweenPath: no path named \"" + requestedName + "\"");
        return null;
    }
}
