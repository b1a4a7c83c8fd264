/*
 * Moves the object once, at Start, to a corner or a fractional point of the main camera's world
 * view, then adds an offset; the first corner flag that is set wins.
 */
using UnityEngine;

public class Align : MonoBehaviour
{
    public Vector2 align;
    public bool tl, tr, bl, br;
    public Vector3 space;

    void Start()
    {
        Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)), max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        Vector3 pos = transform.position;

        if(tl)
        {
            pos.x = min.x;
            pos.y = max.y;
        }
        else if(tr)
        {
            pos.x = max.x;
            pos.y = max.y;
        }
        else if(bl)
        {
            pos.x = min.x;
            pos.y = min.y;
        }
        else if(br)
        {
            pos.x = max.x;
            pos.y = min.y;
        }
        else
        {
            // With align (0.5, 0.5) and a view from (-5, -3) to (5, 3), this gives (0, 0).
            pos.x = min.x + (max.x - min.x)* align.x;
            pos.y = min.y + (max.y - min.y)* align.y;
        }

        pos += space;
        transform.position = pos;
    }
}
