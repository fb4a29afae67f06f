/*
 * Central locator for scene services. Awake registers the singleton and finds or creates the
 * NodeManager, Audio, Events and Canvas, so other scripts reach them through GetSingle. It also
 * holds Resources paths for spawned prefabs and shared static helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control : MonoBehaviour {

    public string linepath = "Game/Line";
    public string vuurpath = "Vuur";
    public string audiopath = "Audio";
    public string audiolooppath = "AudioLoop";
    public string GraphicNodepath = "NodeGraphic";
    public string UILinepath = "UILine";

    public Material[] colors;

    public static Control singleton;

    public Audio AudioManager;
    public NodeManager theNodeManager;
    public Canvas theCanvas;
    public Events theEvents;
    public GameObject UILineParent;

    public int[] intensitylimits = new int[2];

    public bool SingleDrop;
    public bool UpdateLinePositions = true;
    public float BacktrackSensitivity = 5f;
    public float BacktrackDistance = 20f;

    private void Awake()
    {
        // Each Awake overwrites the static field, so the most recently awakened Control is the one
        // returned.
        singleton = this;
        theNodeManager = FindObjectOfType<NodeManager>();

        if (theNodeManager == null)
        {
            GameObject go = new GameObject("NodeManager");
            theNodeManager = go.AddComponent<NodeManager>();
        }
        AudioManager = FindObjectOfType<Audio>();
        if (AudioManager == null)
        {
            GameObject audioresource = Resources.Load<GameObject>(audiopath);
            AudioManager = Instantiate(audioresource).GetComponent<Audio>();
        }
        theEvents = FindObjectOfType<Events>();
        if (theEvents == null)
        {
            GameObject th = new GameObject("Events");
            theEvents = th.AddComponent<Events>();
        }
        theCanvas = FindObjectOfType<Canvas>();
        if (theCanvas == null)
        {
            GameObject th = new GameObject("Canvas");
            theCanvas = th.AddComponent<Canvas>();
        }

        RectTransform[] candidates = FindObjectsOfType<RectTransform>();

        RectTransform filteredlineparent = null;

        // If several RectTransforms are named UILineParent, the last one found is kept.
        foreach (RectTransform RT in candidates)
        {
            if (RT.name == "UILineParent")
            {
                filteredlineparent = RT;
            }
        }

        if (filteredlineparent)
        {
            UILineParent = filteredlineparent.gameObject;
        }
        else
        {
            Debug.LogWarning("No UILine Parent found, this may cause lines to appear when hidden.");
        }
    }

    public void HappinessChange(float change)
    {
        Debug.Log("Happiness Change: " + change);
        // Audio clamps happiness to its limits in its next Update, so large changes saturate.
        AudioManager.happiness += change;
    }

    public static Control GetSingle()
    {
        if (singleton == null)
        {
            // The ControlSingle prefab is created only when no instance exists. Its Awake assigns
            // singleton too.
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("ControlSingle"));
            singleton = go.GetComponent<Control>();
        }
        return singleton;
    }

    public static Vector3 AveragePos(Vector3[] v3s)
    {
        Vector3 vec = Vector3.zero;
        foreach (Vector3 v3 in v3s)
        {
            vec = vec + v3;
        }

        // An empty array gives 0/0, so every component comes out NaN.
        float number = v3s.Length;
        
        vec = new Vector3(vec.x/number, vec.y/number, vec.z/number);

        return vec;
    } 

    /// <summary>
    /// Shoelace sum over x and y, closing from the last point back to the first; it equals twice
    /// the signed area. For example, (0,0), (1,0), (0,1) gives 1. Fewer than two points return 0.
    /// </summary>
    public static float CalcAreaConvexIrregularPolygon(Vector3[] Points)
    {
        float area = 0;

        if (Points.Length >= 2)
        {
            for (int i = 0; i < Points.Length - 1; i++)
            {
                area = area + Points[i].x*Points[i + 1].y;
                area = area - Points[i + 1].x*Points[i].y;
            }
            area = area + Points[Points.Length - 1].x*Points[0].y;
            area = area - Points[0].x*Points[Points.Length - 1].y;
        }
        return area;
    }

    public static bool RandomBoolean()
    {
        // Random.value lies in 0 to 1 inclusive, and values from 0.5 upward return true.
        if (Random.value >= 0.5)
        {
            return true;
        }
        return false;
    }
}
