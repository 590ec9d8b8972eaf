/*
 * Empty ResourceProviderData subclass with a parameterless constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class TreeData : ResourceProviderData
{
    public TreeData()
    {

    }

}
