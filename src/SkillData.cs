/*
 * Empty WorldObjectData subclass with a parameterless constructor and nothing else.
 */
using UnityEngine;
using AlsaRa.Server;

public class SkillData : WorldObjectData
{
	public SkillData()
	{

	}

}
