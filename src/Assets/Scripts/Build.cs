/*
 * A building that, on start, tints its selection sprite green for the player's own team and red
 * otherwise; Player turns that sprite on when the building is clicked.
 */
using UnityEngine;
public class Build : Destructible
{
    AppBrain brain;
    BuildType.Build_type build_Type;
    public SpriteRenderer selected;

    private void Start()
    {
        brain = FindObjectOfType<AppBrain>();
        if(brain.player.team != team)
        {
            selected.color = Color.red;
        }
        else
        {
            selected.color = Color.green;
        }
    }

    public void OffSelectedSpr()
    {
        selected.gameObject.SetActive(false);
    }

}
internal class BuildType
{
    public enum Build_type
    {
        _1_1,
        _1_2,
        _2_2,
        _3_1,
        _3_2
    }
}
