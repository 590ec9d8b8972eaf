/*
 * ScriptableObject that configures an NPC through three storage-marked parts: speech lines tied to
 * game events, roaming, and attacking within a threat range. Each part is its own nested
 * serializable class.
 */
using UnityEngine;

public class NpcData : ScriptableObject
{
    [System.Serializable]
	public class SpeechData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public string[] RandomLinesPool;

        /// <summary>
        /// Pairs with RandomLinesPool: TriggerOnEvent names the game event and this value sets the
        /// chance that a line is spoken.
        /// </summary>
        [AbstractStorageField]
        public int ChanceToTrigger;

        [AbstractStorageField]
        public GameServerObjectEventId TriggerOnEvent;
    }

    [System.Serializable]
	public class RoamingBehaviorData : IAbstractStorageDataClass
	{
        [AbstractStorageField]
        public bool IsEnabled;

        [AbstractStorageField]
		public bool IsFreeRoamer;

		/// <summary>
		/// Roam distance bounds default to 1 and 2, so each roam step covers between 1 and 2 units
		/// unless edited.
		/// </summary>
		[AbstractStorageField]
		public float MaxRoamRange = 2f;

		[AbstractStorageField]
		public float MinRoamRange = 1f;

		/// <summary>
		/// Seconds between roams default to a range of 1 to 6.
		/// </summary>
		[AbstractStorageField]
        public float RoamEverySecsMin = 1f;

		[AbstractStorageField]
        public float RoamEverySecsMax = 6f;
	}

    [System.Serializable]
    public class AttackOnThreatRangeData : IAbstractStorageDataClass
	{
        [AbstractStorageField]
        public bool IsEnabled;

        /// <summary>
        /// Defaults to 3 and works together with ReturnToThreatPointIfEnemyReachesBreakDistance
        /// below.
        /// </summary>
        [AbstractStorageField]
        public float BreakDistance = 3f;

        [AbstractStorageField]
        public bool ReturnToThreatPointIfEnemyReachesBreakDistance;
    }

    [AbstractStorageField] public SpeechData[] SpeechOnEvents;

    [AbstractStorageField]
    public RoamingBehaviorData Roam;

    [AbstractStorageField]
    public AttackOnThreatRangeData AttackOnThreatRange;
}
