/*
 * Gathers the children of three assigned containers into lists when the object wakes. Line and
 * step children are kept as GameObjects and placeholder children as their SpriteRenderers, so
 * other code can index path steps and decorations by child order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathController : MonoBehaviour
{
    public Transform lineContainer;
    public Transform stepContainer;
    public Transform placeHolder;
    
    public static int oldStep;
    
    private List<GameObject> lines = new List<GameObject>();
    public List<GameObject> steps = new List<GameObject>();
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    
    void Awake()
    {
        for(int i = 0;i < lineContainer.childCount;i++)
        {
            lines.Add(lineContainer.GetChild(i).gameObject);
        }
        for(int i = 0;i < stepContainer.childCount;i++)
        {
            steps.Add(stepContainer.GetChild(i).gameObject);
        }
        for(int i = 0;i < placeHolder.childCount;i++)
        {
            sprites.Add(placeHolder.GetChild(i).GetComponent<SpriteRenderer>());
        }
    }
}
