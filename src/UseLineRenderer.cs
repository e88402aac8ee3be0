using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Runs in the editor too, so the rope shows while a level is edited.
/// </summary>
[ExecuteInEditMode]

public class UseLineRenderer : MonoBehaviour
{
    LineRenderer lineRend;
    public Material ropeMaterial;
    public float width;

    private List<Transform> chains;
    private Transform tr;
    // Use this for initialization
    void Start()
    {
        tr = transform;
        // AddChain may have filled the list before Start; then children are not collected.
        if (chains == null)
        {
            chains = new List<Transform>();
            // Each direct child becomes one rope vertex, in hierarchy order.
            foreach (Transform child in tr)
            {
                chains.Add(child);
            }

        }
        // An existing LineRenderer is reused, with one vertex for each link.
        if (chains.Count > 0 && !GetComponent<LineRenderer>())

        {
            lineRend = gameObject.AddComponent<LineRenderer>();
            lineRend.SetVertexCount(chains.Count);
            lineRend.material = ropeMaterial;
        }
        else
        {
            lineRend = GetComponent<LineRenderer>();
        }
        if (lineRend)
        {
            // A width of zero or less is taken from the first link's renderer bounds, so at least
            // one link with a Renderer is needed.
            if (width <= 0) { width = chains[0].GetComponent<Renderer>().bounds.size.x; }

            lineRend.SetVertexCount(chains.Count);
            lineRend.SetWidth(width, width);
        }
    }
    public void AddChain(Transform chain)
    {
        if (chains == null)
        {
            chains = new List<Transform>();

        }
        if (lineRend == null)
        {

            lineRend = GetComponent<LineRenderer>();
            if (!lineRend)

            {
                lineRend = gameObject.AddComponent<LineRenderer>();
                lineRend.material = ropeMaterial;
            }
        }
        chains.Add(chain);
        // Grows the rope by one vertex and places it at the new link.
        lineRend.SetVertexCount(chains.Count);
        lineRend.SetPosition(chains.Count - 1, chains[chains.Count - 1].position);

    }

    // Update is called once per frame
    void Update()
    {
        // When no links are left, the whole rope object is removed, in play mode only.
        if (tr.childCount < 1)
        {
            if (Application.isPlaying) Destroy(gameObject);
        }
        else if (chains != null && chains.Count > 0)
        {
            // Destroyed links leave the rope; vertices follow the swinging links every frame.
            if (chains.RemoveAll(link => link == null) > 0) lineRend.SetVertexCount(chains.Count);
            for (int i = 0; i < chains.Count; i++)
            {
                lineRend.SetPosition(i, chains[i].position);
            }
        }

    }
}
