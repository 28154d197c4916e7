/*
 * Holds one quest objective: required inputs with a parallel Use list, a countdown, a move count,
 * the Explore and Rest tags, and the Quest it belongs to, which Init attaches.
 */
using System.Collections.Generic;
using UnityEngine;

public class Objective
{
    public string name { get; set; }    
    
    public List<string> inputs { get; set; }    
    public List<string> inputUse { get; set; }

    public int countdown { get; set; }
    public int moves { get; set; }
    
    public Quest quest { get; set; }
    public bool tagExplore { get; set; }
    public bool tagRest { get; set; }

    public Objective()
    {
        inputs = new List<string>();        
        inputUse = new List<string>();
    }

    public void Init(Quest q)
    {
        quest = q;
    }
}
