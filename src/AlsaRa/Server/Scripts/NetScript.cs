/*
 * Declares a BaseScript subclass with no members of its own.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class NetScript : BaseScript
    {

    }
}
