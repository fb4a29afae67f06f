/*
 * Responds to each area reported by the Areas component's newArea event. It logs the area's nodes
 * and records which of five designated nodes the area contains, then runs the one branch matching
 * that exact combination. A branch invokes its ElemEvent delegate with the area's intensity, may
 * change happiness through Control, and may set the usedBoom, usedWolk or usedBloemen flags. The
 * specials array is shared state that InitElements rebuilds before the Only, Only2 and Only3
 * checks read it. UsedAllElements reports whether all three flags have been set.
 */
using UnityEngine;
using System;

/// <summary>
/// Handlers receive the intensity of the area that triggered them.
/// </summary>
public delegate void ElemEvent(int intensity);

[RequireComponent(typeof(Areas))]
public class Events : MonoBehaviour
{
    public Node BoomNode, VissenNode, ZonNode, WolkNode, BloemenNode;
    /// <summary>
    /// Each delegate fires only when an area contains exactly its named designated nodes and no
    /// other designated node.
    /// </summary>
    public ElemEvent OnlyBoom, OnlyBloem,
        BoomVissen, BoomZon, BoomWolk, BoomBloemen,
        BoomVissenZon, BoomVissenWolk, BoomVissenBloemen, BoomZonWolk, BoomZonBloemen, BoomWolkBloemen,
        OnlyWolk,
        WolkVissen, WolkZon, WolkBloemen;

    /// <summary>
    /// These flags are only ever set to true in this class, so once set they stay set;
    /// UsedAllElements and the Win component read them.
    /// </summary>
    public bool usedBoom, usedWolk, usedBloemen;

    /// <summary>
    /// Each value's integer is its index into specials, so the order here must match the indices
    /// InitElements writes (boom 0 through bloemen 4).
    /// </summary>
    enum elem { boom, vissen, zon, wolk, bloemen}

    /// <summary>
    /// One flag per elem value, all rewritten for every new area.
    /// </summary>
    bool[] specials = new bool[5];

    void Start()
    {
        // Subscribing in Start means areas reported before Start runs are not handled.
        GetComponent<Areas>().newArea += AreaFormed;
    }

    void Update()
    {

    }

    void AreaFormed(System.Collections.Generic.List<Node> Area, int intensity)
    {
        string stringo = "An Area was Formed: "; int NodeAmount = 0;
        foreach (Node n in Area)
        {
            stringo += n.transform.name;
            NodeAmount++;
        }

        stringo += ". It has intensity: " + intensity.ToString() + ". It consists of " + NodeAmount.ToString() + " nodes.";
        Debug.Log(stringo);

        // This must come before the checks below, which read the specials it rebuilds.
        InitElements(Area);

        // The checks are mutually exclusive because each one requires the set of flagged elements
        // to equal its arguments exactly. So at most one branch runs per area, and an area with no
        // designated node, or with a combination such as vissen and zon, runs none.
        if (Only(elem.boom))
        {
            if (OnlyBoom != null) { OnlyBoom(intensity); }
            // Only intensity 1 lowers happiness (by 0.5); other intensities just raise the event.
            if (intensity == 1) { Control.GetSingle().HappinessChange(-0.5f); }
            usedBoom = true;
       }
       if (Only(elem.vissen))
       {

       }
       if (Only(elem.zon))
       {

       }
       if (Only(elem.wolk))
       {
            if (OnlyWolk != null) { OnlyWolk(intensity); }
            usedWolk = true;
       }
       if (Only(elem.bloemen))
       {
            if (OnlyBloem != null) { OnlyBloem(intensity); }
            // Intensities 1, 2 and 3 add 0.5, 1 and 2; any other intensity changes nothing.
            if (intensity == 1) { Control.GetSingle().HappinessChange(0.5f); }
            if (intensity == 2) { Control.GetSingle().HappinessChange(1f); }
            if (intensity == 3) { Control.GetSingle().HappinessChange(2f); }
            usedBloemen = true;
       }

        if (Only2(elem.boom, elem.vissen))
        {
            if (BoomVissen != null) { BoomVissen(intensity); }
            if (intensity == 1) { Control.GetSingle().HappinessChange(-1); }
            // Any intensity of 2 or more gives -2, so intensity 5 also gives -2.
            if (intensity >= 2) { Control.GetSingle().HappinessChange(-2); }
        }
        if (Only2(elem.boom, elem.zon))
        {
            if (BoomZon != null) { BoomZon(intensity); }
            // Intensities 1 and 2 both add 1; 3 adds 2.
            if (intensity == 1 || intensity == 2) { Control.GetSingle().HappinessChange(1f); } 
            if (intensity == 3) { Control.GetSingle().HappinessChange(2f); }
        }
        if (Only2(elem.boom, elem.wolk))
        {
            if (BoomWolk != null) { BoomWolk(intensity); }
            if (intensity == 1) { Control.GetSingle().HappinessChange(-1); }
            if (intensity == 2) { Control.GetSingle().HappinessChange(-2); }
            if (intensity == 3) { Control.GetSingle().HappinessChange(-3); }
            usedBoom = true;
            usedWolk = true;
        }
        if (Only2(elem.boom, elem.bloemen))
        {
            if (BoomBloemen != null) { BoomBloemen(intensity); }
            if (intensity == 1) { Control.GetSingle().HappinessChange(1); }
            if (intensity == 2) { Control.GetSingle().HappinessChange(2); }
            if (intensity == 3) { Control.GetSingle().HappinessChange(4); }
            usedBoom = true;
            usedBloemen = true;
        }
        if (Only2(elem.wolk, elem.bloemen))
        {
            if (WolkBloemen != null) { WolkBloemen(intensity); }
            usedWolk = true;
            usedBloemen = true;
        }

        if (Only3(elem.boom, elem.vissen, elem.zon))
        {
            if (BoomVissenZon != null) { BoomVissenZon(intensity); }
        }
        if (Only3(elem.boom, elem.vissen, elem.wolk))
        {
            if (BoomVissenWolk != null) { BoomVissenWolk(intensity); }
        }
        if (Only3(elem.boom, elem.vissen, elem.bloemen))
        {
            if (BoomVissenBloemen != null) { BoomVissenBloemen(intensity); }
        }
        if (Only3(elem.boom, elem.zon, elem.wolk))
        {
            if (BoomZonWolk != null) { BoomZonWolk(intensity); }
        }
        if (Only3(elem.boom, elem.zon, elem.bloemen))
        {
            if (BoomZonBloemen != null) { BoomZonBloemen(intensity); }
            // The +3 is applied whatever the intensity.
            Control.GetSingle().HappinessChange(3);
        }
        if (Only3(elem.boom, elem.wolk, elem.bloemen))
        {
            if (BoomWolkBloemen != null) { BoomWolkBloemen(intensity); }
            usedBoom = true;
            usedWolk = true;
            usedBloemen = true;
        }
    }

    /// <summary>
    /// Returns true only when e is the single flagged element. For example, with just boom flagged,
    /// Only(boom) sees no other flag and finds boom, giving true; with nothing flagged foundIt
    /// stays false.
    /// </summary>
    bool Only(elem e)
    {
        bool only = true;
        bool foundIt = false;

        for (int i = 0; i < specials.Length; i++)
        {
            if (specials[i])
            {
                if (i != ((int)e))
                {
                    only = false;
                }
                else
                {
                    foundIt = true;
                }
            }
        }

        return only && foundIt;
    }

    /// <summary>
    /// Any flag outside the pair makes the result false, and times must reach 2, so both must be
    /// flagged. If e equals e2, times can reach at most 1 and the result is always false.
    /// </summary>
    bool Only2(elem e, elem e2)
    {
        bool only = true;
        int times = 0;

        for (int i = 0; i < specials.Length; i++)
        {
            if (specials[i])
            {
                if (i != ((int)e) && i != ((int)e2))
                {
                    only = false; ;
                }
                else
                {
                    times++;
                }
            }
        }
        if (times != 2)
        {
            only = false;
        }
        return only;
    }

    /// <summary>
    /// Same rule as Only2 for three elements: exactly these three flagged and no others.
    /// </summary>
    bool Only3(elem e, elem e2, elem e3)
    {
        bool only = true;
        int times = 0;

        for (int i = 0; i < specials.Length; i++)
        {
            if (specials[i])
            {
                if (i != ((int)e) && i != ((int)e2) && i != ((int)e3))
                {
                    only = false; ;
                }
                else
                {
                    times++;
                }
            }
        }
        if (times != 3)
        {
            only = false;
        }
        return only;
    }

    /// <summary>
    /// Clearing first keeps flags from the previous area from leaking into this one.
    /// </summary>
    void InitElements(System.Collections.Generic.List<Node> Area)
    {
        for (int i = 0; i < specials.Length; i++)
        {
            specials[i] = false;
        }

        if (Area.Contains(BoomNode))
        {
            specials[((int)elem.boom)] = true;
        }
        if(Area.Contains(VissenNode))
        {
            specials[((int)elem.vissen)] = true;
        }
        if (Area.Contains(ZonNode))
        {
            specials[((int)elem.zon)] = true;
        }
        if (Area.Contains(WolkNode))
        {
            specials[((int)elem.wolk)] = true;
        }
        if (Area.Contains(BloemenNode))
        {
            specials[((int)elem.bloemen)] = true;
        }
    }

    /// <summary>
    /// True once boom, wolk and bloemen have each been used in some handled combination, not
    /// necessarily in the same area.
    /// </summary>
    public bool UsedAllElements()
    {
        return usedBoom && usedWolk && usedBloemen;
    }
}
