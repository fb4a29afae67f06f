/*
 * Turns a touch or mouse drag into a chain of nodes. On each Touching callback it raycasts from
 * the pointer, appends newly hit live nodes to ConnectedNodes, and keeps a Line following the
 * pointer. Moving back from the last node toward the previous one removes the last node
 * (backtracking), and specialBacktrack keeps that node from being re-added at once. On TouchEnd, a
 * chain of two or more entries becomes NodeManager connections between consecutive entries and the
 * line is kept; a shorter chain deactivates its nodes and destroys the line. DragEnd is invoked at
 * the end of every drag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[RequireComponent(typeof(TouchInput))]
public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// The chain in drag order; a node may appear more than once, but never twice in a row.
    /// </summary>
    List<Node> ConnectedNodes = new List<Node>();

    Line dragLine;
    public Transform UILineParent;

    Node PreviousFrameNode;

    RaycastHit hitinfo;
    bool RaycastHit;

    /// <summary>
    /// BackTrackReset sets this and LeftNode clears it. While it is set, the node that
    /// BackTrackReset removed (backtrackedNode) is not appended again.
    /// </summary>
    bool specialBacktrack;
    /// <summary>
    /// The node most recently removed by BackTrackReset; only consulted while specialBacktrack is
    /// set.
    /// </summary>
    Node backtrackedNode;

    public delegate void DragEnded();
    public DragEnded DragEnd;
    

    void Awake()
    {
        if (GetComponent<TouchInput>())
        {
            GetComponent<TouchInput>().TouchBegin += StartDrag;
            GetComponent<TouchInput>().Touching += Dragging;
            GetComponent<TouchInput>().TouchEnd += EndDrag;
        }
    }

    void Update()
    {

    }

    void StartDrag(Vector2 TouchPos)
    {

    }

    void Dragging(Vector2 TouchPos)
    {
        // hitinfo is only meaningful when this returns true, and everything below depends on it.
        RaycastHit = Physics.Raycast(Camera.main.ScreenPointToRay(TouchPos), out hitinfo);

        if (RaycastHit)
        {
            Node theNode = hitinfo.collider.gameObject.GetComponent<Node>();
            bool alreadyBacktracked = false;

            if (theNode)
            {
                if (!theNode.GetDead())
                {
                    if (theNode == PreviousFrameNode)
                    {
                        StayedOnNode(theNode);
                    }
                    else
                    {
                        EnteredNode(theNode);
                        PreviousFrameNode = theNode;
                    }

                    // The first live node hit starts the chain. A new Line is created under that
                    // node, and its UI line is moved under UILineParent.
                    if (ConnectedNodes.Count == 0)
                    {
                        ConnectedNodes.Add(theNode);
                        theNode.Activate(true);
                        dragLine = Instantiate(Resources.Load<GameObject>(Control.GetSingle().linepath)).GetComponent<Line>();
                        dragLine.transform.SetParent(theNode.transform);
                        dragLine.addNode(theNode);
                        dragLine.ParentUILine(theNode, UILineParent);
                    }

                    // After the block above the last entry is theNode, so a starting node is not
                    // added twice. Later, a node is appended only if it differs from the last
                    // entry and is not the node just backtracked from.
                    if (ConnectedNodes[ConnectedNodes.Count - 1] != theNode && !(specialBacktrack && theNode == backtrackedNode))
                    {
                        theNode.Activate(true);
                        ConnectedNodes.Add(theNode);
                        if (dragLine)
                        {
                            dragLine.addNode(theNode);
                        }
                    }
                }
                else { alreadyBacktracked = true; }
            }
            else { alreadyBacktracked = true; }

            // Hitting a dead node or a non-node counts as leaving the previous node, which clears
            // specialBacktrack so the backtracked node can be added again.
            if(alreadyBacktracked && PreviousFrameNode)
            {
                LeftNode(PreviousFrameNode);
                PreviousFrameNode = null;
            }

            // Backtracking needs a previous node to define the direction back, hence at least two
            // entries.
            if (ConnectedNodes.Count > 1)
            {
                bool BackTrackDetection = false;
                if (!RaycastHit)
                {
                    BackTrackDetection = true;
                }
                else if (!hitinfo.collider.GetComponent<Node>())
                {
                    BackTrackDetection = true;
                }

                // Backtracking is considered only while the ray hits something that is not a node.
                if (BackTrackDetection)
                {
                    // The pointer must be within BacktrackDistance of the last node.
                    if (Vector3.Distance(ConnectedNodes[ConnectedNodes.Count - 1].transform.position, hitinfo.point) < Control.GetSingle().BacktrackDistance)
                    {
                        // v1 points from the last node to the one before it, and v2 from the hit
                        // point to the last node. With z zeroed only x and y count. For previous
                        // (0,0), last (2,0) and hit (1.5,0): v1 is (-2,0) and v2 is (0.5,0),
                        // giving an angle of 180. The deviation is 0, which is within
                        // BacktrackSensitivity, so the last node is dropped.
                        Vector3 v1 = ConnectedNodes[ConnectedNodes.Count - 2].transform.position - ConnectedNodes[ConnectedNodes.Count - 1].transform.position;
                        v1.z = 0;
                        Vector3 v2 = ConnectedNodes[ConnectedNodes.Count - 1].transform.position - hitinfo.point;
                        v2.z = 0;

                        float angle = Vector3.Angle(v1, v2);

                        if (Mathf.Abs(angle - 180) < Control.GetSingle().BacktrackSensitivity)
                        {
                            LeftNode(ConnectedNodes[ConnectedNodes.Count-1]);
                            BackTrackReset();
                        }
                    }
                }
            }
            if (dragLine)
            {
                // The line's loose end follows the pointer's hit point.
                dragLine.EndPos = hitinfo.point;
            }
        }
    }

    void EndDrag(Vector2 TouchPos)
    {
        bool hideEverything = true;

        if (ConnectedNodes.Count > 1)
        {
            hideEverything = false;

            // Walks from the end of the chain: for [A,B,C] it connects C-B and then B-A.
            for (int i = ConnectedNodes.Count-1; i > 0; i--)
            {
                MakeConnection(ConnectedNodes[i],ConnectedNodes[i-1]);
            }

            // Snaps the kept line's loose end onto the last node.
            dragLine.EndPos = ConnectedNodes[ConnectedNodes.Count - 1].transform.position;
        }

        if (hideEverything)
        {
            foreach (Node n in ConnectedNodes)
            {
                n.Activate(false);
            }
            if (dragLine)
            {
                dragLine.DestroySelf();
            }
        }

        ConnectedNodes.Clear();
        dragLine = null;

        // Called after the chain and line reference are cleared, so listeners see the finished
        // state.
        DragEnd();
    }

    void EnteredNode(Node theNode)
    {
        if (Control.GetSingle().SingleDrop)
        {
            Control.GetSingle().AudioManager.PlayUIDrop(this.gameObject);
        }   
    }

    void StayedOnNode(Node theNode)
    {

    }

    void LeftNode(Node theNode)
    {
        specialBacktrack = false;
    }

    /// <summary>
    /// The removed node is deactivated only if it appears once in the chain; if it also appears
    /// earlier it stays active. Its entry is removed from the chain and from the line together so
    /// both stay aligned.
    /// </summary>
    void BackTrackReset()
    {
        if (ConnectedNodes.Count > 1)
        {
            if(ConnectedNodes.IndexOf(ConnectedNodes[ConnectedNodes.Count - 1]) == ConnectedNodes.LastIndexOf(ConnectedNodes[ConnectedNodes.Count - 1]))
            {
                ConnectedNodes[ConnectedNodes.Count - 1].Activate(false);
            }

            backtrackedNode = ConnectedNodes[ConnectedNodes.Count - 1];
            ConnectedNodes.RemoveAt(ConnectedNodes.Count - 1);
            if(dragLine)
            {
                dragLine.RemoveLastNode();
            }
          
            specialBacktrack = true;
        }
    }

    /// <summary>
    /// Both nodes are activated before the connection is recorded.
    /// </summary>
    void MakeConnection(Node n1, Node n2)
    {
        n1.Activate(true);
        n2.Activate(true);
        Control.GetSingle().theNodeManager.SetConnection(n1, n2);
    }
}
