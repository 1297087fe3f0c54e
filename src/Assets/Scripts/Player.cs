/*
 * Handles the local player's selections and move orders. Clicked Destructibles come in through
 * TakeSomethingByClick, which keeps the selected soldier, own building or enemy building in the
 * elected_* fields with matching flags. SelectPoint reads the mouse buttons. With a soldier
 * selected, a left click clears the old markers, draws a grid path with arrows and a goal marker,
 * and passes the target cell to the soldier to walk. A right click clears the markers and drops a
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public Camera camera;
    public int team;
    public Soldier elected_soldier;
    bool soldier_was_elected;
    public Build elected_build;
    bool build_was_elected;
    public Build elected_build_enemy;
    bool build_enemy_was_elected;
    public List<Vector2> way_to_point = new List<Vector2>();
    Vector2Int go_to_pos;

    List<GameObject> arrows = new List<GameObject>();
    public GameObject arrow_prefab;
    public GameObject goal_prefab;
    GameObject goal;
    public void TakeSomethingByClick(Destructible something)
    {
        // Soldier is checked before Build, so an object with both components is treated as a
        // soldier; anything else is ignored.
        if(something.GetComponent<Soldier>() != null)
        {
            TakeSoldier(something.GetComponent<Soldier>());
        }
        else if (something.GetComponent<Build>() != null)
        {
            TakeBuild(something.GetComponent<Build>());
        }
    }

    void TakeBuild(Build build)
    {
        // Picking any building ends soldier selection; the building goes into the enemy or own
        // slot by team and shows its selection sprite.
        if(team != build.team)
        {
            if(elected_soldier != null)
            {
                elected_soldier.OffSelectedSpr();
            }
            elected_build_enemy = build;
            build_enemy_was_elected = true;
        }
        else
        {
            if (elected_soldier != null)
            {
                elected_soldier.OffSelectedSpr();
            }
            elected_build = build;
            build_was_elected = true;
        }
        elected_soldier = null;
        soldier_was_elected = false;
        build.selected.gameObject.SetActive(true);
    }
    void TakeSoldier(Soldier soldier)
    {
        if (team != soldier.team)
        {
            // Clicking an enemy soldier while one of ours is selected makes it the attack target;
            // either way the drawn path is cleared and the current selection is kept.
            if (soldier_was_elected)
            {
                elected_soldier.enemy = soldier.gameObject;
                elected_soldier.ToAttackEnemy();
                HideWay();
            }
            else
            {
                HideWay();
            }
        }
        else
        {
            // Clicking an own soldier moves the highlight from the previous soldier to this one.
            if (elected_soldier != null)
            {
                elected_soldier.OffSelectedSpr();
            }
            elected_soldier = soldier;
            soldier_was_elected = true;
            elected_soldier.OnSelectedSpr();
            HideWay();
        }
        
    }

    void HideWay()
    {
        // Empties the point list and removes every arrow and the goal marker, so ShowWay can
        // redraw from scratch.
        if(way_to_point.Count != 0)
        {
            way_to_point.Clear();
            foreach(Vector2 point in way_to_point)
            {
                way_to_point.Remove(point);
            }
        }
        if(arrows.Count > 0)
        {
            while(arrows.Count > 0)
            {
                GameObject arrow = arrows[0];
                arrows.Remove(arrow);
                Destroy(arrow);
            }
        }
        if(goal != null)
        {
            Destroy(goal);
        }

    }

    void ShowWay()
    {
        // The mouse position becomes a grid cell by rounding the world point, e.g. (2.4, -0.6)
        // gives (2, -1); clicking the soldier's own cell does nothing.
        go_to_pos = (Vector2Int)Vector3Int.RoundToInt(camera.ScreenToWorldPoint(Input.mousePosition));
        if(go_to_pos == elected_soldier.my_pos)
        {
            return;
        }
        Vector2Int distances;
        distances = go_to_pos - elected_soldier.my_pos;
        way_to_point.Add(elected_soldier.my_pos);

        // way_to_point starts with only the soldier's cell and gains one point per pass, so at the
        // top of each pass its count equals steps and way_to_point[steps - 1] is the last point.
        int steps = 1;
        while (true)
        {
            // While both axes have distance left, each pass adds one diagonal point at my_pos plus
            // steps on each axis; after that, straight points continue from the last point, e.g.
            // from (0,0) to (2,1) the points are (1,1) then (2,1).
            if (distances.x != 0 && distances.y != 0)
            {
                if (distances.x > 0)
                {
                    way_to_point.Add((new Vector2(1, 0) * steps) + elected_soldier.my_pos);
                    distances.x -= 1;
                }
                else if (distances.x < 0)
                {
                    way_to_point.Add((new Vector2(-1, 0) * steps) + elected_soldier.my_pos);
                    distances.x += 1;
                }
                if (distances.y > 0)
                {
                    way_to_point[way_to_point.Count - 1] += new Vector2(0, 1) * steps;
                    distances.y -= 1;
                }
                else if (distances.y < 0)
                {
                    way_to_point[way_to_point.Count - 1] += new Vector2(0, -1) * steps;
                    distances.y += 1;
                }
            }
            else if (distances.x == 0 && distances.y != 0)
            {
                if (distances.y > 0)
                {
                    way_to_point.Add((new Vector2(0, 1)) + way_to_point[steps - 1]);
                    distances.y -= 1;
                }
                else if (distances.y < 0)
                {
                    way_to_point.Add((new Vector2(0, -1)) + way_to_point[steps - 1]);
                    distances.y += 1;
                }
            }
            else if (distances.x != 0 && distances.y == 0)
            {
                if (distances.x > 0)
                {
                    way_to_point.Add((new Vector2(1, 0) )+ way_to_point[steps - 1]);
                    distances.x -= 1;
                }
                else if (distances.x < 0)
                {
                    way_to_point.Add((new Vector2(-1, 0)) + way_to_point[steps - 1]);
                    distances.x += 1;
                }
            }
            else
            {
                break;
            }
            steps += 1;
        }
        goal = Instantiate(goal_prefab, (Vector2)go_to_pos, Quaternion.identity);
        for(int i = 1; i < way_to_point.Count; i++)
        {
            // Each arrow sits midway between two consecutive points and faces along that segment,
            // e.g. (0,0) to (1,1) puts it at (0.5,0.5) pointing up-right.
            GameObject arrow = Instantiate(arrow_prefab, ((way_to_point[i] + way_to_point[i-1])/2f), Quaternion.identity);
            arrows.Add(arrow);
            arrow.transform.up = way_to_point[i] - way_to_point[i - 1];
        }
        // The soldier plans its own relative steps from go_to_pos; the drawn points here are only
        // markers.
        elected_soldier.go_to_pos = go_to_pos;
        if (elected_soldier.FindWayToPoint())
        {
            elected_soldier.GoToPoint();
        }
    }

    public void SelectPoint()
    {
        if(Input.GetMouseButtonDown(0) && soldier_was_elected)
        {
            HideWay();
            ShowWay();
        }
        else if(Input.GetMouseButtonDown(1) && soldier_was_elected)
        {
            HideWay();
        }
        if(Input.GetMouseButtonDown(1))
        {
            DropSelection();
        }
        
    }
    void DropSelection()
    {
        // Each right click releases only the first active selection, in the order soldier, own
        // building, enemy building.
        if(soldier_was_elected)
        {
            elected_soldier.OffSelectedSpr();
            elected_soldier = null;
            soldier_was_elected = false;
        }
        else if(build_was_elected)
        {
            elected_build.OffSelectedSpr();
            elected_build = null;
            build_was_elected = false;
        }
        else if(build_enemy_was_elected)
        {
            elected_build_enemy.OffSelectedSpr();
            elected_build_enemy = null;
            build_enemy_was_elected = false;
        }
    }
}
