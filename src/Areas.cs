/*
 * Detects triangles in the node graph after each drag ends and turns every new one into an area.
 * CheckForAreas runs when PlayerControl raises DragEnd. It gets the NodeManager from Control and
 * collects each node together with any two of its neighbours that are joined to each other.
 * Triangles already in AllAreas are skipped. Each new one marks its nodes used, may light them up,
 * gets an intensity from its size and is passed to newArea subscribers.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(PlayerControl))]
public class Areas : MonoBehaviour {

    /// <summary>
    /// Subscribers receive the three nodes of a new triangle and its intensity, which is 1, 2 or 3.
    /// </summary>
    public delegate void AreaFormed(List<Node> Area, int intensity);
    public AreaFormed newArea;

    /// <summary>
    /// Holds every triangle accepted in earlier drags; it is only added to, so a given triangle is
    /// reported once for this component's lifetime.
    /// </summary>
    private List<List<Node>> AllAreas = new List<List<Node>>();

    public GameObject SpawnObject;

    void Awake()
    {
        //Because I made a cool system with an action/event to setup the communication between the two classes,
        //why not do the same with this communication.
        GetComponent<PlayerControl>().DragEnd += CheckForAreas;
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void CheckForAreas()
    {
        //Make new lists.
        NodeManager manager = Control.GetSingle().theNodeManager;
        List<Node> AllNodes = new List<Node>(manager.GetAllNodes());
        List<List<Node>> PossibleAreas = new List<List<Node>>();
        List<Node> subAreas = new List<Node>();



        // A triangle is found where any two neighbours of a node are also joined to each other.
        foreach (Node node in AllNodes)
        {
            // A copy of the neighbour list, so it can be indexed by position in the pair loops
            // below.
            List<Node> ConnectedNodes = new List<Node>(manager.ConnectedNodes(node));
            int AmountOfNodes = ConnectedNodes.Count;

            if (AmountOfNodes >= 2)
            {
                //Now easier to find all areas
                for(int i = 1; i < AmountOfNodes; i++)
                {
                    // j < i visits each unordered pair of neighbours once; with neighbours A, B
                    // and C the pairs are (B,A), (C,A) and (C,B).
                    for(int j = 0; j < i; j++)
                    {
                        if(manager.ConnectedNodes(ConnectedNodes[j]).Contains(ConnectedNodes[i]))
                        {
                            subAreas.Clear();
                            subAreas.Add(node);
                            subAreas.Add(ConnectedNodes[j]);
                            subAreas.Add(ConnectedNodes[i]);

                            // A copy is stored because subAreas is cleared and refilled for the
                            // next triangle. The same triangle is found once from each of its
                            // three corners, so PossibleAreas holds duplicates.
                            PossibleAreas.Add(new List<Node>(subAreas));
                        }
                    }
                }
            }
        }

        //Checking if the areas are completely similar.
        //Nu wordt gecontroleerd als dezelfde areas zijn.
        foreach (List<Node> area in PossibleAreas){
            int i = 0;
            Vector3[] arr = new Vector3[area.Count];
            // Positions are collected in the area's node order for the polygon size calculation
            // below.
            foreach(Node node in area)
            {
                arr[i] = node.transform.position;
                i++;
            }
            // Each accepted area is added to AllAreas before the next one is checked, so the
            // second and third copies of a triangle are rejected here.
            if (!AreaExists(area))
            {
                if(!Control.GetSingle().SingleDrop)
                {
                    Control.GetSingle().AudioManager.PlayUIDrop(this.gameObject);
                }
                // If any node has a nonzero neutraalboomwolkbloem, all three nodes light up.
                bool lightup = false;
                foreach (Node node in area)
                {
                    if(node.neutraalboomwolkbloem != 0)
                    {
                        lightup = true;
                    }
                }
                //Tell nodes that they are being used.
                foreach (Node node in area)
                {
                    node.SetUsed();
                    if(lightup)
                    {
                        node.LightUp();
                    }
                }
                // Abs makes the size non-negative, whatever sign the helper returns.
                float Size = Mathf.Abs(Control.CalcAreaConvexIrregularPolygon(arr));
                Debug.Log("size: " + Size);
                AllAreas.Add(area);
                int intensity = 0;
                // With limits 10 and 20, size 5 gives 1 and 15 gives 2. Size 20 gives 3: the last
                // check also matches and runs after the middle one.
                if (Size < Control.GetSingle().intensitylimits[0])
                {
                    intensity = 1;
                }
                if (Size >= Control.GetSingle().intensitylimits[0] && Size <= Control.GetSingle().intensitylimits[1])
                {
                    intensity = 2;
                }
                if(Size >= Control.GetSingle().intensitylimits[1])
                {
                    intensity = 3;
                }
                if(newArea != null)
                {
                    newArea(area, intensity);
                }
            }
                
                

        }
        PossibleAreas.Clear();
    }
    

    /// <summary>
    /// Compares two areas without regard to order: true when the counts match and every node of
    /// Area1 is in Area2, so {a,b,c} equals {c,a,b}.
    /// </summary>
    private bool EqualAreas(List<Node> Area1, List<Node> Area2)
    {
        bool BA = true;
        foreach(Node A in Area1)
        {
            if(!Area2.Contains(A))
            {
                BA = false;
            }
        }
        if(Area1.Count != Area2.Count)
        {
            BA = false;
        }
        return BA;
    }

    /// <summary>
    /// Scans every stored area and is true if any of them equals Area.
    /// </summary>
    private bool AreaExists(List<Node> Area)
    {
        bool Exists = false;
        foreach(List<Node> a in AllAreas)
        {
            if(EqualAreas(a, Area))
            {
                Exists = true;
            }
        }

        return Exists;
    }
}
