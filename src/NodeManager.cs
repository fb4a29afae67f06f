/*
 * Keeps an undirected connection graph among the Node objects found in the scene at Awake. The
 * graph is a square bool matrix indexed by each node's position in allNodes. SetConnection writes
 * both symmetric cells, and the query methods read rows of the matrix. The matrix size comes from
 * MaxNodes at Awake, and more nodes than that only logs a warning. HideNodes and ToggleHide show
 * or hide every node together with Control's UI line parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeManager : MonoBehaviour
{
    List<Node> allNodes = new List<Node>();
    bool[,] NodeConnectionMatrix;
    public int MaxNodes = 15;
    /// <summary>
    /// Overwritten with MaxNodes in Awake before the matrix is built.
    /// </summary>
    private int internalMaxNodes = 50;

    bool NodesAreHidden;

    void Awake()
    {
        internalMaxNodes = MaxNodes;
        NodeConnectionMatrix = new bool[internalMaxNodes, internalMaxNodes];

        // Each node's index in allNodes is its matrix row and column, fixed here. A node created
        // later is not in the list, and IndexOf returns -1 for it.
        Node[] foundNodes = GameObject.FindObjectsOfType<Node>();
        foreach (Node n in foundNodes)
        {
            allNodes.Add(n);
        }

        if (allNodes.Count > internalMaxNodes)
        {
            Debug.LogWarning("your nodematrix is only " + internalMaxNodes.ToString() + " * " + internalMaxNodes.ToString() + " and you're exceeding it. Expect errors.");
        }
    }

    public void SetConnection(Node node1, Node node2)
    {
        // A node is never connected to itself, and connecting an already connected pair changes
        // nothing.
        if(!Connected(node1, node2) && node1 != node2)
        {
            int index1 = allNodes.IndexOf(node1);
            int index2 = allNodes.IndexOf(node2);
            NodeConnectionMatrix[index1, index2] = true;
            NodeConnectionMatrix[index2, index1] = true;
        }
    }

    public bool Connectionbetween(Node node1, Node node2)
    {
        if (Connected(node1, node2) && node1 != node2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts the true cells in the node's row. Writes are symmetric, so this is its number of
    /// neighbours; a node linked to two others returns 2.
    /// </summary>
    public int NodeConnections(Node node)
    {
        int index = allNodes.IndexOf(node);
        int nodes = 0;
        for (int i = 0; i < internalMaxNodes; i++)
        {
            nodes += System.Convert.ToInt32(NodeConnectionMatrix[index, i]);
        }
        return nodes;
    }

    public List<Node> ConnectedNodes(Node node)
    {
        int index = allNodes.IndexOf(node);
        List<Node> connected = new List<Node>();
        for (int i = 0; i < internalMaxNodes; i++)
        {
            if (NodeConnectionMatrix[index, i])
            {
                connected.Add(allNodes[i]);
            }
        }
        return connected;
    }

    public List<Node> GetAllNodes()
    {
        return allNodes;
    }

    /// <summary>
    /// A new array clears every connection; allNodes and its indices are unchanged.
    /// </summary>
    public void ResetMatrix()
    {
        NodeConnectionMatrix = new bool[internalMaxNodes, internalMaxNodes];
    }

    void Disconnect(Node node1, Node node2)
    {
        int index1 = allNodes.IndexOf(node1);
        int index2 = allNodes.IndexOf(node2);

        if (index1 >= 0 && index2 >= 0)
        {
            NodeConnectionMatrix[index1, index2] = false;
            NodeConnectionMatrix[index2, index1] = false;
        }
    }

    /// <summary>
    /// Either direction counts. A node missing from allNodes gives -1, so the result is false
    /// rather than an index error.
    /// </summary>
    bool Connected(Node node1, Node node2)
    {
        int index1 = allNodes.IndexOf(node1);
        int index2 = allNodes.IndexOf(node2);

        if (index1 >= 0 && index2 >= 0)
        {
            if (NodeConnectionMatrix[index1, index2] || NodeConnectionMatrix[index2, index1])
            {
                return true;
            }
        }
        return false;
    }

    public void HideNodes(bool Yes)
    {
        foreach(Node n in allNodes)
        {
            n.Hide(Yes);
        }

        if (Control.GetSingle().UILineParent)
        {
            Control.GetSingle().UILineParent.SetActive(!Yes);
        }
    }

    /// <summary>
    /// Flips the stored state and applies it, so consecutive calls alternate between hiding and
    /// showing.
    /// </summary>
    public void ToggleHide()
    {
        if (NodesAreHidden)
        {
            NodesAreHidden = false;
            HideNodes(false);
        }
        else
        {
            NodesAreHidden = true;
            HideNodes(true);
        }
    }

    /// <summary>
    /// Counts nodes whose row holds at least one true cell; Win compares this with its minimum.
    /// </summary>
    public int NodesWithAConnection()
    {
        int Nodes = 0;
        foreach (Node n in allNodes)
        {
            bool hasConnection = false;
            int index = allNodes.IndexOf(n);
            for (int i = 0; i < internalMaxNodes; i++)
            {
                if (NodeConnectionMatrix[index, i]) { hasConnection = true; }
            }
            if (hasConnection) { Nodes++; }
        }
        return Nodes;
    }
}
