/*
 * Scene-wide shared state: the player, destructibles split into team lists 0 and 1, and grid cells
 * occupied by soldiers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AppBrain : MonoBehaviour
{
    public Player player;
    public List<List<Destructible>> destructibles= new List<List<Destructible>> { new List<Destructible>(), new List<Destructible>() };
    public List<Vector2Int> busy_points = new List<Vector2Int>();
}
