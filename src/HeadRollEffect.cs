using UnityEngine;

/// <summary>
/// A cut-off head that rolls away behind the creature that faced ForwardDirection, spinning, for
/// RollTime seconds after ManualAfterPlay.
/// </summary>
public class HeadRollEffect : VisualEffectClientObject
{
    public GameObject Head;
    public float RollSpeed = 2f;
    public float SpinSpeed = 360f;
    public float RollTime = 0.8f;

    [System.NonSerialized]
    public CreatureForwardDirectionId ForwardDirection;

    private float RollTimer;

    /// <summary>
    /// The head wears the creature's own skin.
    /// </summary>
    public void HandleSpineMesh(GameObject creature)
    {
        Head.GetComponent<MeshRenderer>().material = creature.GetComponentInChildren<MeshRenderer>().material;
    }

    public override void ManualAfterPlay()
    {
        Head.transform.localPosition = Vector3.zero;
        RollTimer = RollTime;
    }

    protected override void Update()
    {
        base.Update();
        if (RollTimer > 0f)
        {
            RollTimer -= Time.deltaTime;
            float away = ForwardDirection == CreatureForwardDirectionId.Right ? -1f : 1f;
            Head.transform.localPosition += new Vector3(away * RollSpeed * Time.deltaTime, 0f, 0f);
            Head.transform.rotation = Quaternion.Euler(0f, 0f, Head.transform.rotation.eulerAngles.z - away * SpinSpeed * Time.deltaTime);
        }
    }
}
