using UnityEngine;
using UnityEngine.UI;
using AlsaRa.Server;

/// <summary>
/// The bar over a creature that fills with its share of health.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Image Fill;

    void Start()
    {
        GetComponentInParent<Creature>().SubscribeEvent(GameServerObjectEventId.OnHealthModified, OnHealthModified);
    }

    private void OnHealthModified(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
    {
        HealthModifiedEventData args = eventArgs as HealthModifiedEventData;
        Fill.fillAmount = args.NewHealth / args.NewMaxHealth;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
