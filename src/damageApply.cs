using UnityEngine;
using System.Collections;

/// <summary>
/// What a contact found by CollideDetection does. On the player (it carries CreditManager) a thing
/// of the player's colour is absorbed into its colour's resource bar, and any other thing hurts
/// the player unless it is invulnerable; either way the thing goes. On a player bullet a thing of
/// the bullet's colour, a white one or one with no colour takes the damage, and the bullet goes.
/// </summary>
public class damageApply : MonoBehaviour {

    /// <summary>
    /// On a bullet the damage it deals; on the player the damage a hit costs it.
    /// </summary>
    public float damage = 10f;
    /// <summary>
    /// Resource gained by the player for each thing absorbed.
    /// </summary>
    public int absorbedResource = 5;

    public void apply(GameObject other)
    {
        int color = GetComponent<ColorManager>().actualIdColor;
        ColorManager otherColor = other.GetComponent<ColorManager>();
        CreditManager credit = GetComponent<CreditManager>();
        if (credit != null)
        {
            if (otherColor != null && otherColor.actualIdColor == color)
            {
                GameObject.Find("GameManager").GetComponent<RessourceManager>().Add(color, absorbedResource);
                Remove(other);
            }
            else if (!credit.isInvunerable)
            {
                ArrayList data = new ArrayList();
                data.Add(damage);
                data.Add(false);
                data.Add(false);
                GetComponent<LifeManager>().ApplyDamage(data);
                Remove(other);
            }
        }
        // White (3) is hit by every colour, as with BombImpact.
        else if (otherColor == null || otherColor.actualIdColor == 3 || otherColor.actualIdColor == color)
        {
            ArrayList data = new ArrayList();
            data.Add(damage);
            data.Add(true);
            data.Add(false);
            other.SendMessage("ApplyDamage", data, SendMessageOptions.DontRequireReceiver);
            Remove(gameObject);
        }
    }

    // A mover leaves the way Move does (a pooled bullet goes back to its BulletManager).
    private void Remove(GameObject obj)
    {
        Move move = obj.GetComponent<Move>();
        if (move != null)
            move.Leave();
        else
            Destroy(obj);
    }
}
