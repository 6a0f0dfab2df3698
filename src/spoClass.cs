using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu pulse, one step a call: the group stands at pos, tinted color, and its scale swells to peak
/// and falls back to scale, each way taking speed frames.
/// </summary>
public class spoClass
{
    private HashSet<Transform> _falling = new HashSet<Transform>();

    public void SpoGUI(Transform group, Vector3 pos, Vector3 scale, int speed, Color32 color, Vector3 peak)
    {
        Vector3 goal = _falling.Contains(group) ? scale : peak;
        group.localPosition = pos;
        group.localScale = Vector3.MoveTowards(group.localScale, goal, (peak - scale).magnitude / speed);
        if (group.localScale == goal && !_falling.Remove(group))
        {
            _falling.Add(group);
        }
        Image image = group.GetComponent<Image>();
        if (image != null)
        {
            image.color = color;
        }
    }
}
