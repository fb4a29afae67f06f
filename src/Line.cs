/*
 * Draws a path through a list of nodes plus a trailing end point. The path is drawn both as a
 * world LineRenderer and as a screen-space UILineRenderer on Control's canvas. Awake creates the
 * UI line from a resource path held by Control. Update rebuilds the point list each frame, moves
 * the two StartEnd markers to its first and last points, and projects every point to the screen
 * for the UI line. addNode and RemoveLastNode change Nodes and Positions together so the two lists
 * stay the same length.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line : MonoBehaviour
{
    public Vector3 EndPos = Vector3.zero;
    public List<Node> Nodes = new List<Node>();
    /// <summary>
    /// These cached node positions are refreshed from the nodes only while Control's
    /// UpdateLinePositions is set; otherwise addNode and RemoveLastNode keep them.
    /// </summary>
    List<Vector3> Positions = new List<Vector3>();
    public GameObject[] StartEnd;
    List<Vector3> tpositions;

    public UILineRenderer UILine;

    void Awake()
    {
        UILine = Instantiate(Resources.Load<GameObject>(Control.GetSingle().UILinepath)).GetComponent<UILineRenderer>();
        UILine.GetComponent<RectTransform>().SetParent(Control.GetSingle().theCanvas.transform);
        UILine.GetComponent<RectTransform>().anchoredPosition = new Vector2(50,50);
    }

    void Start()
    {
        GetComponent<LineRenderer>().material = Control.GetSingle().colors[((int)Mats.blue)];
        foreach (GameObject g in StartEnd)
        {
            g.GetComponent<Renderer>().material = Control.GetSingle().colors[((int)Mats.blue)];
        }
    }

    void Update()
    {
        if (Control.GetSingle().UpdateLinePositions)
        {
            Positions.Clear();
            foreach(Node n in Nodes)
            {
                Positions.Add(n.transform.position);
            }
        }
        // A copy is taken so that appending EndPos each frame does not grow Positions.
        tpositions = new List<Vector3>(Positions);
        tpositions.Add(EndPos);

        // tpositions always holds at least EndPos, so both indices exist. With no nodes, both
        // markers sit at EndPos. StartEnd must have two elements.
        StartEnd[0].transform.position = tpositions[0];
        StartEnd[1].transform.position = tpositions[tpositions.Count - 1];

        GetComponent<LineRenderer>().SetVertexCount(tpositions.Count);
        Vector3[] positions = tpositions.ToArray();
        GetComponent<LineRenderer>().SetPositions(positions);

        if (UILine)
        {
            Vector2[] UIpositions = new Vector2[positions.Length];
            for (int i = 0; i < UIpositions.Length; i++)
            {
                // WorldToScreenPoint returns a Vector3, and assigning it to Vector2 drops the
                // depth component.
                UIpositions[i] = Camera.main.WorldToScreenPoint(positions[i]);
            }
            UILine.Points = UIpositions;
            UILine.SetVerticesDirty();
        }
    }

    public void addNode(Node n)
    {

        Nodes.Add(n);
        Positions.Add(n.transform.position);
    }

    public void RemoveLastNode()
    {
        if (Nodes.Count > 0)
        {
            Nodes.RemoveAt(Nodes.Count - 1);
            Positions.RemoveAt(Positions.Count - 1);
        }
    }

    public void DestroySelf()
    {
        if (UILine)
        {
            Destroy(UILine.gameObject);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Handing the UI line's object to the node lets Node.Hide show and hide it together with the
    /// node.
    /// </summary>
    public void ParentUILine(Node n, Transform Parent)
    {
        if (UILine)
        {
            UILine.GetComponent<RectTransform>().SetParent(Parent);
            n.UILine = UILine.gameObject;
        }
        else { Debug.Log("this should have an UILine"); }
        
    }
}
