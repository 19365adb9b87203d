/*
 * Holds targetScore, the number of score cells per player on the score board.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Rules
{
    public int targetScore;
    
    public  Rules()
    {
    }
}
