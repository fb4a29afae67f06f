/*
 * Represents one selectable point in the world and mirrors it on the canvas through a NodeGraphic
 * created in Start. Each frame the graphic is moved to the node's screen position and copies the
 * node's type value and its dead and used state. Activate and Hover feed UpdateColor, which picks
 * the node's own material from Control's colors or from its materials array. Hide switches the
 * node, its graphic and any UI line it was given on or off together.
 */
using UnityEngine;

/// <summary>
/// Values are used as indices into both Control.colors and each node's materials array, so those
/// arrays must be ordered to match.
/// </summary>
public enum Mats { blue, green, red }

public class Node : MonoBehaviour
{
    bool activated, used, dead, hovering;

    /// <summary>
    /// A value above zero makes SetGraphic use materials[blue]; zero or below uses
    /// materials[green].
    /// </summary>
    public int neutraalboomwolkbloem;

    public Material[] materials;

    NodeGraphic Graphicnode;

    public GameObject UILine;

    void Start()
    {
        SetGraphic();
        if (GetComponent<MeshRenderer>())
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        // Graphicnode is assigned here; UpdateGraphicNode, Hide, GetGraphicNode and LightUp all
        // use it.
        Graphicnode = Instantiate(Resources.Load<GameObject>(Control.GetSingle().GraphicNodepath)).GetComponent<NodeGraphic>();
        Graphicnode.GetComponent<RectTransform>().SetParent(Control.GetSingle().theCanvas.transform);
        Graphicnode.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
    }

    void Update()
    {
        UpdateGraphicNode();
    }

    void UpdateGraphicNode()
    {
        Graphicnode.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(transform.position);
        Graphicnode.neutraalboomwolkbloem = neutraalboomwolkbloem;
        Graphicnode.dead = dead;
        Graphicnode.used = used;
    }

    public void Activate (bool Positive)
    {
        if (Positive)
        {
            activated = Positive;
        }
        else
        {
            // A node stays activated while NodeManager still records any connection for it; only
            // an unconnected node can be deactivated.
            if (Control.GetSingle().theNodeManager.NodeConnections(this) <= 0)
            {
                activated = Positive;
            }
        }
        UpdateColor();
    }

    /// <summary>
    /// Hover takes precedence over activation. hovering is cleared after each call, so Hover(true)
    /// must be called again before the next Activate to keep the green material.
    /// </summary>
    void UpdateColor()
    {
        if (hovering)
        {
            GetComponent<Renderer>().material = Control.GetSingle().colors[((int)Mats.green)];
        }
        else if (activated)
        {
            GetComponent<Renderer>().material = Control.GetSingle().colors[((int)Mats.blue)];
        }
        else { SetGraphic(); }
        hovering = false;
    }

    void SetGraphic()
    {
        if (neutraalboomwolkbloem > 0)
        {
            GetComponent<Renderer>().material = materials[((int)Mats.blue)];
        }
        else
        {
            GetComponent<Renderer>().material = materials[((int)Mats.green)];
        }
    }

    /// <summary>
    /// Flips the state through Activate, so turning a connected node off has no effect.
    /// </summary>
    public void Toggle()
    {
        if (activated)
        {
            Activate(false);
        }
        else
        {
            Activate(true);
        }
    }

    public void Hover(bool Positive)
    {
        hovering = Positive;
    }

    public void Hide (bool Yes)
    {
        this.gameObject.SetActive(!Yes);
        Graphicnode.gameObject.SetActive(!Yes);
        if (UILine)
        {
            UILine.SetActive(!Yes);
        }
    }

    public void SetUsed()
    {
        used = true;
    }

    public void SetDead()
    {
        dead = true;
    }

    public bool GetDead()
    {
        return dead;
    }

    public NodeGraphic GetGraphicNode()
    {
        return Graphicnode;
    }

    public void LightUp()
    {
        Graphicnode.LightUp();
    }
}
