/*
 * JsonUtility-serializable shapes for the list config: a list of nodes, each with Name, Packname
 * and Sprite.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class SpreadUIData
{
    public List<SpreadUINode> SpreadUIList;
}

[System.Serializable]
public class SpreadUINode
{
    public string Name;

    public string Packname;

    public string Sprite;
}

public class JsonAnalysis
{
    
}
