/*
 * Base for team-owned objects with hit points: on start it adds itself to AppBrain's list for its
 * team, which must be 0 or 1, and TakeDmg raises take_dmg.
 */
using UnityEngine.Events;
using UnityEngine;
public class Destructible : MonoBehaviour
{  
    public int team;
    public int Hp;
    public UnityEvent take_dmg;
    
    public void GetTeamColorToThis()
    {
        
    }
    void Start()
    {
        FindObjectOfType<AppBrain>().destructibles[team].Add(this);
        
    }
    public void TakeDmg()
    {
        take_dmg.Invoke();
    }
    public void CheckHp(int a)
    {
        
    }
}
