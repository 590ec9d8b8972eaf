using UnityEngine;

/// <summary>
/// The gear a killed gladiator drops: shield and weapon, or the helmet, thrown behind the side it
/// faced for FlyTime seconds after ManualAfterPlay.
/// </summary>
public class BodyPartDismemberEffect : VisualEffectClientObject
{
    public GameObject Shield;
    public GameObject Weapon;
    public GameObject Helmet;
    public float FlySpeed = 1.5f;
    public float FlyTime = 0.5f;

    [System.NonSerialized]
    public CreatureForwardDirectionId ForwardDirection;

    private float FlyTimer;

    public void ActivateShieldAndWeapon()
    {
        Shield.SetActive(true);
        Weapon.SetActive(true);
        Helmet.SetActive(false);
    }

    public void ActivateHelmetOnly()
    {
        Shield.SetActive(false);
        Weapon.SetActive(false);
        Helmet.SetActive(true);
    }

    /// <summary>
    /// The parts wear the creature's own skin.
    /// </summary>
    public void HandleSpineMesh(GameObject creature)
    {
        Material skin = creature.GetComponentInChildren<MeshRenderer>().material;
        foreach (MeshRenderer part in GetComponentsInChildren<MeshRenderer>(true))
        {
            part.material = skin;
        }
    }

    public override void ManualAfterPlay()
    {
        transform.localScale = new Vector3(ForwardDirection == CreatureForwardDirectionId.Right ? 1f : -1f, 1f, 1f);
        FlyTimer = FlyTime;
    }

    protected override void Update()
    {
        base.Update();
        if (FlyTimer > 0f)
        {
            FlyTimer -= Time.deltaTime;
            float away = ForwardDirection == CreatureForwardDirectionId.Right ? -1f : 1f;
            transform.position += new Vector3(away * FlySpeed * Time.deltaTime, 0f, 0f);
        }
    }
}
