/// <summary>
/// The class of equipment an ability requires.
/// </summary>
public enum EquipmentClass
{
    None
}
