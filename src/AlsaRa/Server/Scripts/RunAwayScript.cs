/*
 * Declares an empty script type with no behaviour beyond BaseScript.
 */
namespace AlsaRa.Server.Scripts
{
	public class RunAwayScript : BaseScript
	{
		
	}
}
