// Stand-in for the skid-mark renderer: keeps the marks it is given in a ring buffer and draws nothing.
using UnityEngine;

public class Skidmarks
{
    struct Mark { public Vector3 pos, normal; public float intensity; public int lastIndex; }

    const int MaxMarks = 1024;
    readonly Mark[] marks = new Mark[MaxMarks];
    int next;

    public static Skidmarks Instance { get; } = new Skidmarks();

    /// <summary>How many marks were laid since the start.</summary>
    public int markCount { get; private set; }

    /// <summary>Stores a mark joined to lastIndex (-1 starts a new trail) and returns its index.</summary>
    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        int index = next;
        marks[index] = new Mark { pos = pos, normal = normal, intensity = Mathf.Clamp01(intensity), lastIndex = lastIndex };
        next = (next + 1) % MaxMarks;
        markCount++;
        return index;
    }
}
