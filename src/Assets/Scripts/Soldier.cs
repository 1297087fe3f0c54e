/*
 * A grid-bound unit that walks, attacks and shoots. Its cell is kept in my_pos as the ceiling of
 * its position and mirrored in AppBrain.busy_points. FindWayToPoint turns go_to_pos into one-cell
 * relative steps, and GoToPoint consumes them through delayed self-calls while FixedUpdate slides
 * the body. ToAttackEnemy uses the same route but stops short and raises shot on arrival.
 * SimpleShot and ElectRay form a timed firing chain whose delay, spread and experience gain depend
 * on lvl.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Vector2 = UnityEngine.Vector2;

public class Soldier : Destructible
{
    AppBrain brain;
    [HideInInspector]
    public Vector2Int my_pos;
    [HideInInspector]
    public List<Vector2Int> way_to_point = new List<Vector2Int>();
    [HideInInspector]
    public Vector2Int go_to_pos;
    [HideInInspector]
    public GameObject enemy;
    [HideInInspector]
    public Color color;
    public SpriteRenderer men_sprite_renderer;

    public UnityEvent shot;
    Rigidbody2D rig;
    public SpriteRenderer selected;

    bool to_attack;
    bool need_go;
    float exp;

    public Sprite injured;
    public Sprite death;
    public SpriteRenderer injured_spr_r;
    public SpriteRenderer rank_spr_r;
    public Sprite[] ranks;
    public List<Transform> ray_points;
    public int lvl;
    float rate_of_fire;
    public float max_rate_of_fire;
    Ray2D rayyyy;
    public Bullet bullet_prefab;
    public SpriteRenderer shot_sprite_renderer;
    public int probability_of_injured;
    bool bool_injured;
    private void Start()
    {
        brain = FindObjectOfType<AppBrain>();
        // Ceiling snapping turns (1.2, -0.7) into (2, 0), and the transform is then moved onto
        // that cell; brain must be found first because SendMyPosToBrain uses it.
        my_pos = Vector2Int.CeilToInt(transform.position);
        SendMyPosToBrain();
        transform.position = (Vector2)my_pos;
        rig = GetComponent<Rigidbody2D>();
        
    }
    private void SaveVariableMyPos()
    {
        // The old cell is removed before the new one is added, so the soldier keeps a single entry
        // in busy_points as it moves.
        RemoveMyPosFromBrain();
        my_pos = Vector2Int.CeilToInt(transform.position);
        SendMyPosToBrain();
    }
    private void SendMyPosToBrain()
    {
        brain.busy_points.Add(my_pos);
    }
    private void RemoveMyPosFromBrain()
    {
        if (brain.busy_points.Contains(my_pos))
        {
            brain.busy_points.Remove(my_pos);
        }
    }

    public void SayPlayerHeElectMe()
    {
        brain.player.TakeSomethingByClick(this);
    }


    public void OnSelectedSpr()
    {
        selected.gameObject.SetActive(true);
    }
    public void OffSelectedSpr()
    {
        selected.gameObject.SetActive(false);
    }
    public void GoToPoint()
    {
        // way_to_point holds offsets relative to my_pos. When it is empty the soldier has arrived:
        // it snaps to its cell, faces go_to_pos and raises shot if an attack was ordered.
        if(way_to_point.Count == 0)
        {
            SaveVariableMyPos();
            transform.position = (Vector2)my_pos;
            transform.up = (Vector2)(go_to_pos - Vector2Int.CeilToInt(transform.position ));
            need_go = false;
            if (to_attack)
            {
                to_attack = false;
                shot.Invoke();
            }
        }
        else
        {
            // Reaching my_pos plus the next offset pops that step, moves my_pos forward and
            // reschedules at once, so the next step starts.
            if(Vector2Int.CeilToInt(transform.position) == way_to_point[0] + my_pos)
            {
                way_to_point.Remove(way_to_point[0]);
                need_go = false;
                SaveVariableMyPos();
                Invoke("GoToPoint", 0);
            }
            else if(Vector2Int.CeilToInt(transform.position) != way_to_point[0] + Vector2Int.CeilToInt(transform.position))
            {
                // Otherwise, for a non-zero step, the soldier starts moving, faces the step
                // direction and checks again after one second.
                need_go = true;
                transform.up = (Vector2)way_to_point[0];
                Invoke("GoToPoint", 1);
            }
        }
    }
    private void FixedUpdate()
    {
        if (need_go)
        {
            // Using Time.fixedDeltaTime as the limit gives one unit per second, so a straight step
            // fits the one-second recheck; a diagonal step of about 1.41 units needs a second
            // recheck.
            rig.position = Vector2.MoveTowards(transform.position, way_to_point[0] + my_pos, Time.fixedDeltaTime);
        }
    }

    public bool FindWayToPoint()
    {
        Vector2Int distances;
        distances = go_to_pos - my_pos;
        way_to_point.Clear();
        // Cancelling pending GoToPoint calls stops the previous route before the new one replaces
        // it.
        CancelInvoke("GoToPoint");

        // Diagonal steps come first while both axes differ, then straight steps finish the
        // remaining axis, e.g. from (0,0) to (3,-1) the steps are (1,-1), (1,0), (1,0).
        while(true)
        {
            if(distances.x == 0 || distances.y == 0)
            {
                break;
            }
            if (distances.x > 0)
            {
                way_to_point.Add(new Vector2Int(1, 0));
                distances.x -= 1;
            }
            else if (distances.x < 0)
            {
                way_to_point.Add(new Vector2Int(-1, 0));
                distances.x += 1;
            }
            if (distances.y > 0)
            {
                way_to_point[way_to_point.Count - 1] += new Vector2Int(0,1);
                distances.y -= 1;
            }
            else if (distances.y < 0)
            {
                way_to_point[way_to_point.Count - 1] += new Vector2Int(0, -1);
                distances.y += 1;
            }
        }
        if (distances.x > 0)
        {
            for(int i = 1; i <= distances.x; i++)
            {
                way_to_point.Add(new Vector2Int(1, 0));
            }
            
        }
        else if (distances.x < 0)
        {
            for (int i = -1; i >= distances.x; i--)
            {
                way_to_point.Add(new Vector2Int(-1, 0));
            }
        }
        if (distances.y > 0)
        {
            for (int i = 1; i <= distances.y; i++)
            {
                way_to_point.Add(new Vector2Int(0, 1));
            }
        }
        else if (distances.y < 0)
        {
            for (int i = -1; i >= distances.y; i--)
            {
                way_to_point.Add(new Vector2Int(0, -1));
            }
        }

        return true;

    }


    /// <summary>
    /// Experience per kill shrinks with level: 1 at lvl 0, 0.5 at 1, 0.25 at 2 and none at 3, while
    /// lvl 4 gains 1 with no level check. So one kill, then two more, then four more reach lvl 1, 2
    /// and 3.
    /// </summary>
    void RankUp()
    {
        switch (lvl)
        {
            case 0:
                GiveExperiense(1);
                CheckCanLVLUp();
                break;
            case 1:
                GiveExperiense(0.5f);
                CheckCanLVLUp();
                break;
            case 2: 
                GiveExperiense(0.25f);
                CheckCanLVLUp();
                break;
            case 3:
                break;
            case 4:
                GiveExperiense(1);
                break;
            
        }
    }
    void GiveExperiense(float plus)
    {
        exp += plus;
    }
    void CheckCanLVLUp()
    {
        // Levels follow the exp thresholds 1, 2 and 3, and lvl 3 is reached only from lvl 2; ranks
        // needs at least four sprites because lvl indexes it.
        if(exp >= 1 && exp < 2)
        {
            lvl = 1;
            rank_spr_r.sprite = ranks[lvl];
        }
        else if(exp >= 2 && exp < 3)
        {
            lvl = 2;
            rank_spr_r.sprite = ranks[lvl];
        }
        else if (exp >= 3 && lvl == 2)
        {
            lvl = 3;
            rank_spr_r.sprite = ranks[lvl];
        }
    }
    void CountUpRateOfFire()
    {
        // The firing delay is the full max_rate_of_fire at lvl 0 and 1, three quarters at 2 and
        // half at 3, while lvl 4 keeps the previous value; e.g. a max of 2 gives 2, 1.5 and 1
        // seconds.
        switch (lvl)
        {
            case 0:
                rate_of_fire = max_rate_of_fire;
                break;
            case 1:
                rate_of_fire = max_rate_of_fire;
                break;
            case 2:
                rate_of_fire = 3 * (max_rate_of_fire / 4);
                break;
            case 3:
                rate_of_fire = 2 * (max_rate_of_fire / 4);
                break;
            case 4:
                break;
        }
    }



    public void SimpleShot()
    {
        CountUpRateOfFire();
        Invoke("ChekLVLPerks", rate_of_fire);
        
    }
    private void ChekLVLPerks()
    {
        // Higher levels narrow the spread: the ray target is drawn from the first 5, 3 or 1 aim
        // points after the origin.
        switch (lvl)
        {
            case 0:
                ElectRay(5,1);
                break;
            case 1:
                ElectRay(3, 1);
                break;
            case 2:
                ElectRay(1, 1);
                break;
            case 3:
                ElectRay(1, 1);
                break;
            case 4:
                break;
        }
    }
    void ElectRay(int spread, float length_X)
    {
        SetActiveTrueToShotSprite();
        // Integer Random.Range excludes its upper bound, so the index is 1 to spread and
        // ray_points needs spread + 1 entries; ray_points[0] is the muzzle.
        int ray_index = UnityEngine.Random.Range(1, spread + 1);
        RaycastHit2D ray = Physics2D.Raycast(ray_points[0].position, ray_points[ray_index].position - ray_points[0].position);
        // A hit on an enemy Destructible deals damage, gains experience and sends a bullet to the
        // hit point, and no further shot is scheduled here; hitting an own-team object retries
        // after the delay.
        if(ray.transform != null && ray.transform.gameObject.GetComponentInParent<Destructible>())
        {
            if (ray.transform.gameObject.GetComponentInParent<Destructible>().team != team)
            {
                ray.transform.gameObject.GetComponentInParent<Destructible>().TakeDmg();
                RankUp();
                CreateBullet(ray.point);
            }
            else
            {
                Invoke("SimpleShot", rate_of_fire);
            }
        }
        else if(enemy.GetComponentInParent<Destructible>() != null)
        {
            // On a miss the chain continues while enemy still has a Destructible, and a bullet
            // flies to the chosen aim point.
            Invoke("SimpleShot", rate_of_fire);
            CreateBullet(ray_points[ray_index].position);
        }


    }

    void CreateBullet(Vector2 hit_point)
    {
        print("+");
        Bullet b = Instantiate(bullet_prefab, ray_points[0].position, Quaternion.identity);
        b.transform.parent = null;
        b.go_to_pos = hit_point;
        print(ray_points[0].position);
        print(b.go_to_pos);
    }



    public void ToAttackEnemy()
    {
        to_attack = true;
        go_to_pos = Vector2Int.CeilToInt(enemy.transform.position);
        if (FindWayToPoint())
        {
            // Dropping the last two steps stops the soldier short of the target: an enemy four
            // cells to the right leaves two steps, so the soldier ends two cells away.
            if(way_to_point.Count > 0)
            {
                way_to_point.Remove(way_to_point[way_to_point.Count - 1]);
            }
            if (way_to_point.Count > 0)
            {
                way_to_point.Remove(way_to_point[way_to_point.Count - 1]);
            }
            GoToPoint();
        }

    }















    public void SetActiveTrueToShotSprite()
    {
        // The muzzle flash sprite stays visible for 0.1 seconds.
        shot_sprite_renderer.gameObject.SetActive(true);
        Invoke("SetActivefalseToShotSprite", 0.1f);
    }
    public void SetActivefalseToShotSprite()
    {
        shot_sprite_renderer.gameObject.SetActive(false);
    }
    public void TakeDamage()
    {
        CheckNeedDestroyGO();
        ElectSpriteForTakeDamage();
        
    }
    bool CheckNeedDestroyGO()
    {
        // Random.Range(0,100) yields 0 to 99, so probability_of_injured works as a percent: at 30,
        // rolls 0 to 29 set bool_injured.
        if(UnityEngine.Random.Range(0,100) < probability_of_injured)
        {
            bool_injured = true;
        }
        else
        {
            bool_injured = false;
        }
        return bool_injured;
    }

    public void ElectSpriteForTakeDamage()
    {
        Sprite what_to_show;
        // When bool_injured is true the death sprite is shown, otherwise the injured sprite; the
        // renderer is enabled in both cases.
        if (!bool_injured)
        {
            what_to_show = injured;
        }
        else
        {
            what_to_show = death;
        }
        injured_spr_r.gameObject.SetActive(true);
        injured_spr_r.sprite = what_to_show;

    }
}
