/*
 * Holds one boat's race state. TeamName looks up Crews by the colour's number, so Red (1) reads
 * Crews[1], and a team that is not in Crews gives null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Results : MonoBehaviour
{
    [SerializeField] private BoatColor color = default;

    public int Distance;
    public int Rank;
    public bool Finished;

    public BoatColor Color { get { return color; } }
    public string TeamName { get { return TeamsManager.Crews.GetValueOrDefault((int)color); } }
}
