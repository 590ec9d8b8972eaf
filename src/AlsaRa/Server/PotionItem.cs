/*
 * Declares a serializable Item subtype that adds no members of its own.
 */
using System;


namespace AlsaRa.Server
{
    [Serializable]
    public class PotionItem : Item
    {
    }
}
