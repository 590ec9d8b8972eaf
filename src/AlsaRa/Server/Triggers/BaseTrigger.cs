/*
 * Declares an abstract WorldServerObject base for triggers, with no members of its own.
 */
namespace AlsaRa.Server.Triggers
{
    public abstract class BaseTrigger : WorldServerObject
    {
    }
}
