/*
 * On start, spawns one copy of `Skill` at `Distance` ahead and `Offset` to the side of the object,
 * turned to face the object's right.
 */
using UnityEngine;

namespace MagicalFX
{
public class RaisingWall : MonoBehaviour
{
    public GameObject Skill;
    public float Offset=-7;
    public float Distance=2;

    // Use this for initialization
    private void Start()
    {
        if (Skill!=null)
        {
            var spawner=Skill.GetComponent<FX_SpawnDirection>();
            if(spawner)
                Offset=-(int)(spawner.Number/2f);
        }
        Raising();
    }

    void Raising()
    {
        if (Skill != null)
        {
            var pos = transform.position + transform.forward*Distance + transform.right*Offset;
            var item = Instantiate(Skill, pos, Skill.transform.rotation) as GameObject;
            item.transform.forward = transform.right;
        }
    }
}
}
